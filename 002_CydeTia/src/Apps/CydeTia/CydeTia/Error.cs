/*
 * Declares a contract that maps geometries between OGR, NetTopologySuite, the app's model types
 * and KML, reprojects feature lists, and draws symbols onto a System.Drawing surface.
 */
using System.Collections.Generic;
using System.Web;

namespace GeometryInterop
{
    interface IGeometryConverter
    {
        CydeTia.Models.GeometryBase ConvertFromOgr(OSGeo.OGR.Geometry geometry);
        NetTopologySuite.Geometries.Geometry ToNetTopology(CydeTia.Models.GeometryBase geometry);
        /// <summary>
        /// The srid argument is optional and defaults to null when callers omit it.
        /// </summary>
        CydeTia.Models.GeometryBase FromGeoApiGeometry(NetTopologySuite.Geometries.Geometry geometry, int? srid = default(int?));
        /// <summary>
        /// Because features and extent are passed by ref, an implementation may reassign the
        /// caller's list and envelope variables, not only modify their contents.
        /// </summary>
        void TransformFeatures(ref List<CydeTia.Models.FeatureVM> features, OSGeo.OSR.CoordinateTransformation transformation, bool option, ref CydeTia.Models.Envelope extent);
        SharpKml.Dom.Geometry ToKmlGeometry(CydeTia.Models.GeometryBase geometry, OSGeo.OSR.CoordinateTransformation transformation);
        void DrawSymbolAt(CydeTia.Models.SymbolInfo symbol, int x, int y, int size, NetTopologySuite.Geometries.Geometry geometry, ref System.Drawing.Graphics graphics);
        void RenderSymbol(CydeTia.Models.SymbolInfo symbol, NetTopologySuite.Geometries.Geometry geometry, Rendering.RenderContext context, ref System.Drawing.Graphics graphics);
    }
}
