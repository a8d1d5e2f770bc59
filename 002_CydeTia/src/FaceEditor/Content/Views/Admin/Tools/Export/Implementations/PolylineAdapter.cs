/*
 * Converts single line strings between the NetTopologySuite, model, OGR, JSON and
 * Microsoft.Spatial forms, and draws them with the symbol's edge pen. Each line is wrapped as a
 * one-path list, so the model Polyline holds exactly one path. Unlike the polygon adapters, the
 * decimals are passed to ToPathCoordinates before the coordinate transform is applied.
 */
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System.Collections.Generic;
using Newtonsoft.Json;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using GraphicsImplementation;
using System.Drawing;
using LineString = NetTopologySuite.Geometries.LineString;
using OSGeo.OSR;
using MapRendering;
using PolylineConverters;

namespace CydeTia.Admin.Tools.Export.Implementations
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class PolylineAdapter : PolylineConverter, GeometryWriter
    {
        public CydeTia.Models.GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // Invalid geometry or an empty JSON export gives null.
            if (!GeometryHelpers.ToDbGeometry(geometry).IsValid)
            {
                return null;
            }
            var json = geometry.ExportToJson(null);
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            Models.Polyline polyline = new Models.Polyline();
            GDALLine line = JsonConvert.DeserializeObject<GDALLine>(json);

            // The GeoJSON coordinates become the only path of the polyline.
            polyline.paths = new List<List<List<double>>>{line.coordinates};
            return polyline;

        }
        public void Draw(CydeTia.Models.SymbolInfo symbol, int cropWidth, int cropHeight, int M, Geometry shape, ref IGraphics graphics)
        {
            Pen pen;
            // Lines have no fill, so only the edge pen is taken from the symbol.
            GetEdgesPen(symbol, out pen);
            DrawLineString(cropWidth, cropHeight, M, (LineString)shape, graphics, pen);
        }
        public ReturnGeometry FromGeometry(IGeometry shape, CoordinateTransformation xform, bool reverseAxis, int? decimals = null, bool asJsonGeometry = false)
        {
            var paths = ToPaths(shape, decimals);
            // With no transformation the coordinates are left as read, after rounding.
            if (xform != null)
            {
                CoordinateTransformFactory.TransformPoints(ref paths, xform, reverseAxis);
            }
           
            ReturnGeometry result;
            if (asJsonGeometry)
            {

                // ToPaths always returns exactly one path, so paths[0] holds the whole line.
                result = new JsonLineString(paths[0]);
            }
            else
            {
                result = new Models.Polyline() { paths = paths };
            }
            return result;
        }
        private List<List<List<double>>> ToPaths(IGeometry shape, int? decimals)
        {
            // The cast throws unless the shape is a LineString; a multi-line shape is not
            // accepted.
            LineString line = (LineString)shape;
            List<List<double>> lst = ToPathCoordinates(decimals, line);
            return new List<List<List<double>>> { lst };
        }
        public void DrawFill(SymbolInfo symbol, IGeometry shape, MapRenderer hitSpace, ref IGraphics g)
        {
            Pen pen;
            GetEdgesPen(symbol, out pen);
            DrawProjectedLine((LineString)shape, hitSpace, g, pen);
        }
        public Microsoft.Spatial.Geography ToSpatialGeography(Geometry shape, CoordinateTransformation xform)
        {
            // No rounding is requested; the path is handed to ToGeography by reference together
            // with the transform.
            var paths = ToPaths(shape, null);
            return ToGeography(xform, ref paths);
        }
    }
}
