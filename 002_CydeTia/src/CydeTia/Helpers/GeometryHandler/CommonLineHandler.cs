/*
 * Converts the polyline model (a list of paths, each a list of [x, y] coordinate lists) to
 * NetTopologySuite and KML geometries, reprojects it, and draws it. For reprojection, every
 * feature's coordinates are flattened into parallel x and y arrays, transformed in one batch, and
 * then written back into the same coordinate lists. Writing back relies on walking features, paths
 * and points in the same order as the flattening, with one shared index. Drawing turns
 * NetTopologySuite line vertices into pixel points, either relative to a tile's northwest corner
 * or through the renderer's screen transform.
 */
using System.Collections.Generic;
using SharpKml.Base;
using SharpKml.Dom;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Spatial;
using Microsoft.MapPoint;
using Point = CydeTia.Models.Point;
using LineString = NetTopologySuite.Geometries.LineString;
using MultiLineString = NetTopologySuite.Geometries.MultiLineString;
using NetTopologySuite.Geometries;
using Geography = Microsoft.Spatial.Geography;

namespace CydeTia.Helpers.GeometryHandler
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class CommonLineHandler : GeometryHelpers
    {
        /// <summary>
        /// A path list with one entry yields a plain LineString. Several paths yield a
        /// MultiLineString. The cast throws InvalidCastException if the model is not a
        /// Models.Polyline.
        /// </summary>
        public Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase bsGeo)
        {
            var polyline = (Models.Polyline)bsGeo;
            var lines = new List<LineString>();
            foreach (var path in polyline.paths)
            {
                lines.Add(_generateNetLine(path));
            }
            if (lines.Count == 1)
                return lines[0];
            // The single-line branch keeps the SRID that _generateNetLine already set, so both
            // results carry the same SRID.
            var result = new MultiLineString(lines.ToArray()) { SRID = 102100 };
            return result;
        }

        /// <summary>
        /// Every feature must hold a Models.Polyline, or the cast throws. Coordinates are changed
        /// in place in the feature models, and the extent is then rebuilt from the transformed
        /// arrays.
        /// </summary>
        public void ProjectionAndGenerateExtend(ref List<Models.FeatureVM> features, OSGeo.OSR.CoordinateTransformation trans, bool isConvertInverse, ref Models.Envelope extent)
        {
            // Shared cursor into the transformed arrays. _listToPolylineCoordinate advances it
            // across all features, so feature two starts where feature one ended.
            var i = 0;
            var xList = new List<double>();
            var yList = new List<double>();
            foreach (var feature in features)
            {
                var polyline = (Models.Polyline)feature.GeometryBase;
                _addCoordinateOfPolylineToList(ref xList, ref yList, polyline);
            }

            var xArray = xList.ToArray();
            var yArray = yList.ToArray();

            // One batch call for all features, rather than one call per point or per feature.
            SpatialReferenceHelper.Transform(ref xArray, ref yArray, trans, isConvertInverse);

            // Must visit features in the same order as the flattening loop above, or coordinates
            // would land on the wrong vertices.
            foreach (var feature in features)
            {
                var polyline = (Models.Polyline)feature.GeometryBase;
                _listToPolylineCoordinate(xArray, yArray, ref polyline, ref i);

            }

            UpdateBasedOffTransformedXY(ref extent, xArray, yArray);

        }

        #region private

        /// <summary>
        /// Only X and Y are kept, so any Z value is dropped. Each pair is rounded by
        /// RoundCoordinate using the given precision before it is stored as [lng, lat].
        /// </summary>
        internal List<List<double>> _generateLinePath(int? geometryPrecision, LineString netLine)
        {
            var result = new List<List<double>>();
            foreach (var point in netLine.Coordinates)
            {
                var lng = point.X;
                var lat = point.Y;
                RoundCoordinate(geometryPrecision, ref lng, ref lat);
                result.Add(new List<double>() { lng, lat });
            }
            return result;
        }

        /// <summary>
        /// Each point list must hold at least two values. Only index 0 (x) and index 1 (y) are
        /// read.
        /// </summary>
        internal static LineString _generateNetLine(List<List<double>> path)
        {
            var netGeo = new List<Coordinate>();
            foreach (var point in path)
            {
                netGeo.Add(new Coordinate(point[0], point[1]));
            }

            var line = new LineString(netGeo.ToArray()) { SRID = 102100 };

            return line;
        }

        /// <summary>
        /// Each vertex is transformed on its own with the inverse flag set to true. One path gives
        /// a single KML LineString, and several paths are wrapped in a MultipleGeometry.
        /// </summary>
        public SharpKml.Dom.Geometry BsGeometryToKmlGeometry(Models.GeometryBase geometry, OSGeo.OSR.CoordinateTransformation coordinateTransform)
        {
            var polyline = geometry as Models.Polyline;
            var lines = new List<SharpKml.Dom.LineString>();
            foreach (var part in polyline.paths)
            {
                var line = new SharpKml.Dom.LineString
                {
                    Coordinates = new SharpKml.Dom.CoordinateCollection()
                };
                foreach (var path in part)
                {
                    double longitude = path[0];
                    double latitude = path[1];
                    SpatialReferenceHelper.Transform(ref longitude, ref latitude, coordinateTransform, true);
                    // KML Vector takes latitude and longitude separately, so the transformed y
                    // goes to Latitude and x to Longitude.
                    line.Coordinates.Add(new Vector { Latitude = latitude, Longitude = longitude });
                }
                lines.Add(line);
            }

            if (lines.Count == 1)
                return lines[0];
            var multi = new SharpKml.Dom.MultipleGeometry();
            foreach (var line in lines)
            {
                multi.AddGeometry(line);
            }
            return multi;
        }

        /// <summary>
        /// Overwrites index 0 and index 1 of each coordinate list in place. Both arrays need at
        /// least i plus this polyline's point count entries. On return, i points at the first entry
        /// of the next polyline.
        /// </summary>
        internal void _listToPolylineCoordinate(double[] xList, double[] yList, ref Models.Polyline polyline, ref int i)
        {
            foreach (var path in polyline.paths)
            {
                foreach (var coor in path)
                {
                    coor[0] = xList[i];
                    coor[1] = yList[i];
                    i = i + 1;
                }

            }
        }

        internal void _addCoordinateOfPolylineToList(ref List<double> xList, ref List<double> yList, Models.Polyline polyline)
        {
            // Flattens all paths in path order, matching the order _listToPolylineCoordinate
            // writes values back.
            foreach (var path in polyline.paths.SelectMany(p => p).ToList())
            {
                xList.Add(path[0]);
                yList.Add(path[1]);
            }
        }

        /// <summary>
        /// Only a Models.SimpleLineSymbolInfo is accepted, and any other symbol type throws
        /// InvalidCastException.
        /// </summary>
        internal static void _getPen(Models.SymbolInfo symbolInfo, out Pen edgesPen)
        {
            var symbol = (Models.SimpleLineSymbolInfo)symbolInfo;
            edgesPen = symbol.EdgesPen;
        }

        internal void _drawLine(int level, int nwX, int nwY, LineString geometry, GraphicsImplementation.IGraphics g, Pen edgesPen)
        {
            var lineString = geometry;
            var outPoints = new List<System.Drawing.Point>();
            foreach (var vertex in lineString.Coordinates)
            {
                int pixelX, pixelY;
                TileSystem.MetersToPixels(vertex.X, vertex.Y, level, out pixelX, out pixelY);
                // Converts global pixel coordinates to tile-relative ones. For example, pixelX
                // 1000 with nwX 768 gives 232.
                var nextX = pixelX - nwX;
                var nextY = pixelY - nwY;
                outPoints.Add(new System.Drawing.Point(nextX, nextY));
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawLines(edgesPen, outPoints.ToArray());
        }

        /// <summary>
        /// Uses float screen points from ToScreenPoint, so no integer rounding happens as it does
        /// in the tile overload.
        /// </summary>
        internal void _drawLine(LineString geometry, MapRendering.MapRenderer context, GraphicsImplementation.IGraphics g, Pen edgesPen)
        {
            var lineString = geometry;
            var path = new GraphicsPath();
            var outPoints = new List<System.Drawing.PointF>();
            foreach (var vertex in lineString.Coordinates)
            {
                outPoints.Add(ToScreenPoint(vertex.X, vertex.Y, context));
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawLines(edgesPen, outPoints.ToArray());
        }

        /// <summary>
        /// The paths are reprojected in place through the ref parameter, so the caller's lists hold
        /// the transformed coordinates after this returns.
        /// </summary>
        public Geography _pathsToMicrosoftLineString(OSGeo.OSR.CoordinateTransformation to4326Trans, ref List<List<List<double>>> paths)
        {
            SpatialReferenceHelper.Transform(ref paths, to4326Trans, true);
            return BuildGeography(paths, SpatialType.LineString);
        }
        #endregion
    }
}
