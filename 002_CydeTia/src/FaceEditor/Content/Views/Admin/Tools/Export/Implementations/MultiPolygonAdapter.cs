/*
 * Converts multipolygon geometries between the NetTopologySuite, OGR, model, JSON and
 * Microsoft.Spatial forms, and draws them. Every method casts its input to the multipolygon type
 * it expects, so a caller must pass the matching shape. Each method handles the member polygons
 * one at a time through inherited helpers such as ToCoordinateRings, BuildPolygon, CreatePolygon
 * and the polygon drawing routines.
 */
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using GraphicsImplementation;
using System.Drawing;
using OSGeo.OSR;
using MapRendering;
using Polygon = NetTopologySuite.Geometries.Polygon;

namespace CydeTia.Admin.Tools.Export.Implementations
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class MultiPolygonAdapter : GeometryConverter, GeometryWriter
    {
        public Microsoft.Spatial.Geography ToSpatialGeography(Geometry shape, CoordinateTransformation xform)
        {
            // The cast throws if the shape is not a multipolygon.
            NetTopologySuite.Geometries.MultiPolygon p = (NetTopologySuite.Geometries.MultiPolygon)shape;
            // Only the first member polygon is taken, so the geography is built from that
            // polygon's rings alone.
            IGeometry shape2 = p.Geometries[0];

            // Axis reversal is forced on and no rounding is applied, so the result does not depend
            // on caller settings.
            List<List<List<double>>> pp = ToCoordinateRings(shape2, xform, true, null);
            return BuildGeography(pp, Microsoft.Spatial.SpatialType.Polygon);
        }
        public ReturnGeometry FromGeometry(IGeometry shape, CoordinateTransformation xform, bool reverseAxis, int? decimals = null, bool asJsonGeometry = false)
        {
            // One entry per member polygon, each holding that polygon's rings as lists of
            // coordinate pairs.
            var lstpolygons = new List<List<List<List<double>>>>();
            foreach (var g in ((NetTopologySuite.Geometries.MultiPolygon)shape).Geometries)
            {
                lstpolygons.Add(ToCoordinateRings(g, xform, reverseAxis, decimals));
            }
            ReturnGeometry result;
            if (asJsonGeometry)
            {
                result = new JsonMultiPolygon(lstpolygons);
            }
            else
            {
                // The model form flattens the polygon level: two members with 1 and 2 rings give a
                // single Polygon with 3 rings, so which polygon a ring came from is lost.
                result = new CydeTia.Models.Polygon() { rings = lstpolygons.SelectMany(m=>m).ToList()};
            }
            return result;
        }
        public Geometry ToNtsGeometry(GeometryBase geometryBase)
        {
            List<Polygon> polygons = new List<Polygon>();
            // The cast throws unless the input is a model MultiPolygon; each model polygon's rings
            // become one NTS polygon.
            foreach (var polygon in ((CydeTia.Models.MultiPolygon)geometryBase).Polygons)
            {
                polygons.Add(BuildPolygon(polygon.rings));
            }

            var multi = new NetTopologySuite.Geometries.MultiPolygon(polygons.ToArray());
            multi.SRID = 102100;
            return multi;
        }

        public CydeTia.Models.GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // Invalid input gives null before any JSON is produced.
            if (!GeometryHelpers.ToDbGeometry(geometry).IsValid)
            {
                return null;
            }
            var json = geometry.ExportToJson(null);
            var multiPolygon = new CydeTia.Models.MultiPolygon();

            // An empty export also gives null rather than an empty multipolygon.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            var dd = JsonConvert.DeserializeObject<GDALMultiPolygon>(json);
            // Each coordinates entry of the deserialized GeoJSON is one polygon's ring set, turned
            // into one model polygon.
            foreach (var c in dd.coordinates)
            {
                multiPolygon.Polygons.Add(CreatePolygon(c));
            }
            return multiPolygon;
        }
        public void Draw(CydeTia.Models.SymbolInfo symbol, int cropWidth, int cropHeight, int M, Geometry shape, ref IGraphics graphics)
        {
            Pen pen; SolidBrush sb;
            // The pen and brush are built once and shared by every member polygon drawn below.
            GetSymbolPens(symbol, out pen, out sb);
            foreach (Polygon p in ((NetTopologySuite.Geometries.MultiPolygon)shape).Geometries)
            {
                DrawPolygonAtOffset(cropWidth, cropHeight, M, p, graphics, sb, pen);
            }
        }
        public void DrawFill(SymbolInfo symbol, IGeometry shape, MapRenderer hitSpace, ref IGraphics g)
        {
            // The cast throws unless the symbol is a simple fill symbol, which supplies both the
            // fill brush and the edge pen.
            SimpleFillSymbolInfo symb = (SimpleFillSymbolInfo)symbol;
            foreach (Polygon poly in ((NetTopologySuite.Geometries.MultiPolygon)shape).Geometries)
            {
                FillPolygonWithOutline(g, poly, hitSpace, symb.BrushPen, symb.EdgesPen);
            }
        }
    }
}
