/*
 * Declares a contract for moving geometry between OGR, an internal GeometryBase, NetTopologySuite,
 * a returned form and KML, optionally applying a coordinate transformation, and for drawing
 * symbols onto a Graphics surface.
 */
using CydeTia.Models;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using OSGeo.OSR;
using RenderStyle = MapRendering.MapRenderer;
using System.Collections.Generic;
using System.Drawing;

namespace GeometryConversion
{
    internal interface IGeometryConverter
    {
        GeometryBase ConvertFromOgr(OSGeo.OGR.Geometry input);
        NetTopologySuite.Geometries.Geometry ConvertToNetTopology(GeometryBase baseGeom);
        ReturnGeometry ToReturnGeometry(IGeometry val, CoordinateTransformation coordinateTransformation, bool projectToDst, int? maxVerticies = null, bool exceedVerticies = false);
        /// <summary>
        /// Both the list and the envelope are passed by ref, so an implementation may replace or
        /// update the caller's own variables.
        /// </summary>
        void CollectFeatures(ref List<FeatureVM> list, CoordinateTransformation coordinateTransformation, bool projectToDst, ref CydeTia.Models.Envelope envelope);
        SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase val, CoordinateTransformation coordinateTransformation);
        /// <summary>
        /// Graphics is passed by ref, so an implementation may reassign the caller's variable, not
        /// just draw on it.
        /// </summary>
        void DrawSymbol(SymbolInfo prim, int heightPixels, int widthPixels, int dpi, NetTopologySuite.Geometries.Geometry geom, ref Graphics graphics);
        void DrawStyledSymbol(SymbolInfo prim, IGeometry igeom, RenderStyle lpsr, ref Graphics graphics);
    }
}
