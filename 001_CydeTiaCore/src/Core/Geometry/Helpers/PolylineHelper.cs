/*
 * Turns the polyline model's nested path lists (paths, points, then [x, y]) into NetTopologySuite
 * line geometries, KML geometry and Microsoft.Spatial Geography, and draws them with GDI+.
 * Reprojection follows one pattern throughout: coordinates are pulled out into flat lists or
 * paths, passed to SpatialReferenceHelper.Transform, and then written back or used to rebuild the
 * geometry. ComputeFeaturesEnvelope relies on CollectPathPoints and ApplyCoordinates walking the
 * features in the same feature, path and point order. Most conversions cast their input to a
 * polyline or line type first and throw InvalidCastException on anything else.
 */
using CydeTia.Helpers;
using CydeTia.Models;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using Microsoft.Spatial;
using NetTopologySuite.Geometries;
using OSGeo.OGR;
using OSGeo.OSR;
using SharpKml.Base;
using SharpKml.Engine;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace PolylineInterop
{
    internal class PolylineConverter : SpatialInterop.SpatialConverter
    {
        public NetTopologySuite.Geometries.Geometry ToGeometry(
            GeometryBase geometryBase,
            int srid,
            CoordinateTransformation transformation = null,
            bool toGeographic = false)
        {
            var polyline = (CydeTia.Models.Polyline)geometryBase;
            // The geometry is built in the input coordinates and tagged with srid first;
            // ReprojectGeometry then transforms it only when a transformation is supplied.
            var geometry = BuildLineGeometry(polyline.paths, srid);
            return ReprojectGeometry(geometry, srid, transformation, toGeographic);
        }
        internal NetTopologySuite.Geometries.Geometry BuildLineGeometry(
            List<List<List<double>>> paths,
            int srid)
        {
            var lines = new List<LineString>();
            foreach (var line in paths)
            {
                lines.Add(CreateLineString(line, srid));
            }
            // A single path is returned as a plain LineString, not a one-member MultiLineString.
            // With no paths, an empty MultiLineString is returned.
            if (lines.Count == 1)
                return lines[0];

            var array = lines.ToArray();
            var multiLineString = new MultiLineString(array);
            multiLineString.SRID = srid;
            return multiLineString;
        }
        public void ComputeFeaturesEnvelope(
            ref List<FeatureVM> features,
            CoordinateTransformation transformation,
            bool toGeographic,
            ref CydeTia.Models.Envelope envelope)
        {
            // Shared running index into the transformed arrays; it carries over from one feature
            // to the next, so each feature takes the slice that follows the previous one.
            var i = 0;

            var xs = new List<double>();
            var ys = new List<double>();
            foreach (var feature_i in features)
            {
                Polyline calculatedItem_i = (Polyline)feature_i.GeometryBase;
                CollectPathPoints(ref xs,
                    ref ys,
                    calculatedItem_i);
            }
            var x = xs.ToArray();
            var y = ys.ToArray();

            // All coordinates of all features are transformed in one call. This replaces a
            // separate transform for every point.
            SpatialReferenceHelper.Transform(ref x,
                ref y,
                transformation,
                toGeographic);

            // This second pass must visit features, paths and points in the same order as
            // CollectPathPoints. Otherwise coordinates would be written back to the wrong points.
            foreach (var feature_i in features)
            {

                Polyline calculatedItem_i = (Polyline)feature_i.GeometryBase;
                // Overwrites the x and y of each feature's own coordinate lists in place, so the
                // features leave this method reprojected.
                ApplyCoordinates(x,
                    y,
                    ref calculatedItem_i,
                    ref i);
            }

            // The envelope is computed from the transformed values, so its bounds are in the
            // target coordinate system.
            ComputeEnvelope(ref envelope, x, y);
        }
        internal List<List<double>> ExtractCoordinates(
            int? decimals,
            LineString lineString)
        {
            var path = new List<List<double>>();
            // Only X and Y are copied, so any Z or M values on the coordinates are dropped.
            foreach (var coordinate in lineString.Coordinates)
            {
                var x = coordinate.X;
                var y = coordinate.Y;

                RoundCoordinates(decimals, ref x, ref y);

                path.Add(new List<double> { x, y });
            }
            return path;
        }
        internal static LineString CreateLineString(
            List<List<double>> path,
            int srid)
        {
            var nonZeroCoordinate = new List<Coordinate>();
            foreach (var point in path)
            {
                nonZeroCoordinate.Add(new Coordinate(point[0], point[1]));
            }
            var lineString = new LineString(nonZeroCoordinate.ToArray());
            // The SRID is set on every LineString, because the MultiLineString built from them
            // gets its own SRID separately.
            lineString.SRID = srid;
            return lineString;
        }
        public SharpKml.Dom.Geometry ToKmlGeometry(
            GeometryBase geometryBase,
            CoordinateTransformation transformation)
        {
            var polyline = geometryBase as CydeTia.Models.Polyline;
            var lineString = new SharpKml.Dom.LineString
            {
                Coordinates = new SharpKml.Dom.CoordinateCollection()
            };
            // Anything that is not a polyline, including null, produces an empty LineString rather
            // than an exception.
            if (polyline == null)
                return lineString;

            // With zero or one path, the points go straight into lineString. With two or more
            // paths, each path becomes its own LineString inside a MultipleGeometry.
            var multipleGeometry = polyline.paths.Count > 1 ? new SharpKml.Dom.MultipleGeometry() : null;
            foreach (var paths in polyline.paths)
            {
                var partLine = multipleGeometry == null ? lineString : new SharpKml.Dom.LineString
                {
                    Coordinates = new SharpKml.Dom.CoordinateCollection()
                };
                foreach (var path in paths)
                {
                    var x = path[0];
                    var y = path[1];

                    // Each point is transformed with the geographic flag set, because KML stores
                    // longitude and latitude.
                    CydeTia.Helpers.SpatialReferenceHelper.Transform(ref x,
                        ref y,
                        transformation,
                        true);

                    partLine.Coordinates.Add(new SharpKml.Base.Vector
                    {
                        Latitude = y,
                        Longitude = x
                    });
                }
                if (multipleGeometry != null)
                    multipleGeometry.AddGeometry(partLine);
            }
            return multipleGeometry ?? (SharpKml.Dom.Geometry)lineString;
        }
        internal void ApplyCoordinates(
            double[] xs,
            double[] ys,
            ref CydeTia.Models.Polyline polyline,
            ref int index)
        {
            // Writes xs[index] and ys[index] into each point in order and advances index by one
            // per point. A polyline with 3 points, entered at index 5, uses entries 5, 6 and 7 and
            // leaves index at 8.
            foreach (var path_i in polyline.paths)
            {
                foreach (var coordinate_i in path_i)
                {
                    coordinate_i[0] = xs[index];
                    coordinate_i[1] = ys[index];
                    index += 1;
                }
            }
        }
        internal void CollectPathPoints(
           ref List<double> xs,
           ref List<double> ys,
           CydeTia.Models.Polyline polyline)
        {
            // Flattens the paths in order, so the points of all paths are appended one after
            // another.
            foreach (var item in polyline.paths.SelectMany(x => x).ToList())
            {
                xs.Add(item[0]);
                ys.Add(item[1]);
            }
        }
        internal static void GetEdgePen(
            SymbolInfo symbolInfo,
            out Pen pen)
        {
            // The cast throws InvalidCastException unless the symbol is a SimpleLineSymbolInfo.
            var symbol = (SimpleLineSymbolInfo)symbolInfo;
            pen = symbol.EdgesPen;
        }
        internal void DrawLineString(
            int zoom,
            int offsetX,
            int offsetY,
            LineString line,
            Graphics graphics,
            Pen pen)
        {
            var lineString = line;
            var points = new List<System.Drawing.Point>();
            foreach (var coordinate in lineString.Coordinates)
            {
                int x;
                int y;
                CoordinateProjection.ToPixel(coordinate.X,
                    coordinate.Y,
                    zoom,
                    out x,
                    out y);
                // Subtracting the offsets moves the pixel position at this zoom into the drawing
                // surface's own origin.
                var pointX = x - offsetX;
                var pointY = y - offsetY;
                points.Add(new System.Drawing.Point(pointX, pointY));
            }
            // The anti-alias setting stays on the Graphics object after this method returns, so
            // later drawing on it is also smoothed.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawLines(pen, points.ToArray());
        }
        internal void DrawProjectedLine(
            LineString line,
            GeometryCore.MapRenderer renderer,
            Graphics graphics,
            Pen pen,
            CoordinateTransformation geographicTransformation,
            CoordinateTransformation projectedTransformation)
        {
            var lineString = line;
            var points = new List<PointF>();
            foreach (var coordinate in lineString.Coordinates)
            {
                // Each point is mapped through the renderer's current state; see ProjectToScreen
                // for the two branches.
                points.Add(SpatialInterop.SpatialConverter.ProjectToScreen(coordinate.X,
                    coordinate.Y,
                    renderer,
                    geographicTransformation,
                    projectedTransformation));
            }
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawLines(pen, points.ToArray());
        }
        public Geography ToGeography(
            ref List<List<List<double>>> paths)
        {
            // As a LineString, every path is merged into one figure. Two paths of 2 points each
            // therefore become a single 4-point line.
            return BuildGeography(paths, SpatialType.LineString);
        }
        internal List<List<List<double>>> ExtractLineCoordinates(
            IGeometry geometry,
            int? decimals)
        {
            var lineString = (NetTopologySuite.Geometries.LineString)geometry;
            var path = ExtractCoordinates(decimals, lineString);
            // Wraps the single path, so callers always get the same list-of-paths shape as from
            // ExtractMultiLineCoordinates.
            return new List<List<List<double>>> { path };
        }
        internal List<List<List<double>>> ExtractMultiLineCoordinates(
            IGeometry geometry,
            int? decimals)
        {
            var multiLineString = (NetTopologySuite.Geometries.MultiLineString)geometry;
            var paths = new List<List<List<double>>>();
            foreach (NetTopologySuite.Geometries.LineString lineString in multiLineString.Geometries)
            {
                paths.Add(ExtractCoordinates(decimals, lineString));
            }
            return paths;
        }
        public NetTopologySuite.Geometries.Geometry ReprojectGeometry(
            NetTopologySuite.Geometries.Geometry geometry,
            int srid,
            CoordinateTransformation transformation,
            bool toGeographic)
        {
            // transform coordinate
            if (transformation == null)
                return geometry;

            // Coordinates are extracted unrounded (decimals is null), so reprojection does not
            // lose precision.
            var paths = new List<List<List<double>>>();
            if (geometry is NetTopologySuite.Geometries.MultiLineString)
            {
                paths = ExtractMultiLineCoordinates(geometry, null);
            }
            else
            {
                // Any geometry that is not a MultiLineString is cast to LineString here, so other
                // types throw InvalidCastException.
                paths = ExtractLineCoordinates(geometry, null);
            }
            CydeTia.Helpers.SpatialReferenceHelper.Transform(ref paths, transformation, toGeographic);
            // Returns a new geometry built by BuildLineGeometry, so a MultiLineString with a
            // single member comes back as a plain LineString.
            return BuildLineGeometry(paths, srid);
        }
    }
}
