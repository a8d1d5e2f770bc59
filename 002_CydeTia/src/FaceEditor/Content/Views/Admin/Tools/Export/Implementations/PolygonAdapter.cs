/*
 * Converts single polygons between the NetTopologySuite, model, OGR, JSON and Microsoft.Spatial
 * forms, and draws them. The work is done by inherited GeometryConverter helpers:
 * ToCoordinateRings turns a shape into ring lists, applying the transform and rounding, and
 * BuildPolygon and CreatePolygon rebuild polygons from ring lists.
 */
using Microsoft.Spatial;
using Newtonsoft.Json;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using GraphicsImplementation;
using System.Drawing;
using OSGeo.OSR;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using MapRendering;

namespace CydeTia.Admin.Tools.Export.Implementations
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class PolygonAdapter : GeometryConverter, GeometryWriter
    {

        public ReturnGeometry FromGeometry(IGeometry shape, CoordinateTransformation xform, bool reverseAxis, int? decimals = null, bool asJsonGeometry = false)
        {
            // Rings come back as lists of coordinate pairs, already transformed and rounded to the
            // requested decimals.
            var lst = ToCoordinateRings(shape, xform, reverseAxis, decimals);

            ReturnGeometry result;
            if (asJsonGeometry)
            {
                // The JSON and model forms both keep the ring list unchanged; only the wrapper
                // type differs.
                result = new JsonPolygon(lst);
            }
            else
            {
                result = new CydeTia.Models.Polygon() { rings = lst };
            }

            return result;
        }
        public Geometry ToNtsGeometry(GeometryBase geometryBase)
        {
            // The cast throws unless the model geometry is a Polygon.
            return BuildPolygon(((Models.Polygon)geometryBase).rings);
        }
        public CydeTia.Models.GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // Invalid geometry or an empty JSON export both give null rather than an empty
            // polygon.
            if (!GeometryHelpers.ToDbGeometry(geometry).IsValid)
            {
                return null;
            }
            var json = geometry.ExportToJson(null);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var dd = JsonConvert.DeserializeObject<GDALPolygon>(json);
            return CreatePolygon(dd.coordinates);
        }
        public void Draw(CydeTia.Models.SymbolInfo symbol, int cropWidth, int cropHeight, int M, Geometry shape, ref IGraphics graphics)
        {
            Pen pen; SolidBrush sb;
            // The symbol supplies both the outline pen and the fill brush used for the polygon.
            GetSymbolPens(symbol, out pen, out sb);

            DrawPolygonAtOffset(cropWidth, cropHeight, M, shape, graphics, sb, pen);
        }
        public void DrawFill(SymbolInfo symbol, IGeometry shape, MapRenderer hitSpace, ref IGraphics g)
        {
            SimpleFillSymbolInfo symb = (SimpleFillSymbolInfo)symbol;
            FillPolygonWithOutline(g, shape, hitSpace, symb.BrushPen, symb.EdgesPen);

        }
        public Microsoft.Spatial.Geography ToSpatialGeography(Geometry shape, CoordinateTransformation xform)
        {
            // Axis reversal is forced on and no rounding is applied, matching the multipolygon
            // version.
            var lst = ToCoordinateRings(shape, xform, true, null);
            return BuildGeography(lst, SpatialType.Polygon);
        }
    }
}
