/*
 * Converts polygons between DbGeometry, the model Polygon (rings held as nested lists of [x, y]
 * doubles) and NetTopologySuite polygons, and also builds KML polygons and draws polygons with
 * GDI+. In the model form rings[0] is the outer ring and any later rings are holes; BuildPolygon,
 * ExtractRings, ToKmlGeometry and GetRingCoordinates all rely on that order. Drawing takes
 * NetTopologySuite polygons and places them either through ProjectToScreen with two coordinate
 * transformations or as tile pixels offset by a tile origin. TransformFeatures reprojects many
 * model polygons in one batch by flattening their coordinates, transforming the arrays and writing
 * the results back in the same order.
 */
using IGeometry = NetTopologySuite.Geometries.Geometry;
using ILineString = NetTopologySuite.Geometries.LineString;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GeometryCore;

using OSGeo.OSR;
using System.Data.Entity.Spatial;
using NetTopologySuite.Geometries;
using CydeTia.Models;
using SharpKml.Dom;
using CydeTia.Helpers;

namespace GeometryCore.Conversion
{
    class GeometryConverter : SpatialInterop.SpatialConverter
    {
        /// <summary>
        /// Reads every vertex of the DbGeometry into a single ring and wraps it as a one-ring model
        /// Polygon, so any interior rings of the source are not kept apart as holes.
        /// </summary>
        internal CydeTia.Models.Polygon ConvertToPolygon(DbGeometry geometry)
        {
            List<List<double>> points = new List<List<double>>();
            // DbGeometry.PointAt is 1-based, so the loop runs from 1 to PointCount inclusive.
            for (int num = 1; num <= geometry.PointCount; num++)
            {
                DbGeometry point = geometry.PointAt(num);

                points.Add(new List<double>() { point.XCoordinate.Value, point.YCoordinate.Value });
            }

            // points[0] and points[endindex] are indexed directly, so the geometry must have at
            // least one point.
            int endindex = points.Count - 1;
            // Closes the ring when first and last vertices differ in X or Y, e.g.
            // (0,0),(1,0),(1,1) gets (0,0) appended as a fourth entry; an already closed ring is
            // left unchanged.
            if(points[0][0] != points[endindex][0] || points[0][1] != points[endindex][1])
            {
                points.Add(points[0]);
            }

            return CreatePolygon(new List<List<List<double>>>() { points });
        }

        /// <summary>
        /// 从本地公用 ArcGISPolygon 创建  NetTopologySuite  Polygon
        /// </summary>
        internal NetTopologySuite.Geometries.Polygon BuildPolygon(List<List<List<double>>> rings,int srid)
        {
            // An empty ring list gives null rather than an empty polygon, so callers must handle
            // null.
            if (rings.Count == 0)
            {
                return null;
            }
            List<Coordinate[]> coordinatesList = new List<Coordinate[]>();
            // Starts at 1 because rings[0] is the shell; every later ring becomes a hole.
            for (int i = 1; i < rings.Count; ++i)
            {
                coordinatesList.Add(CreateClosedCoordinates(rings[i]));
            }

            var shell = new NetTopologySuite.Geometries.LinearRing(CreateClosedCoordinates(rings[0]));
            NetTopologySuite.Geometries.LinearRing[] holes = coordinatesList.Select(coordinates => new NetTopologySuite.Geometries.LinearRing(coordinates)).ToArray();
            var polygon = new NetTopologySuite.Geometries.Polygon(shell, holes);
            // The SRID is set from the argument, since NetTopologySuite constructors used here do
            // not carry one.
            polygon.SRID = srid;
            return polygon;
        }

        /// <summary>
        /// 创建闭合的 coordinate
        /// </summary>
        private Coordinate[] CreateClosedCoordinates(List<List<double>> ring)
        {
            // Keeps only the pairs IsFinitePair accepts; rejected pairs are dropped silently, so
            // the result can be shorter than the input ring.
            List<Coordinate> infos = new List<Coordinate>();
            bool navpoint = false;
            for (int i0 = 0; i0 < ring.Count; ++i0)
            {
                List<double> item = ring[i0];
                if (IsFinitePair(item[0], item[1]))
                {
                    infos.Add(new Coordinate(item[0], item[1]));
                }
                else if (i0 == 0)
                {
                    // Set only when the very first pair is rejected; a rejected pair anywhere else
                    // is just skipped.
                    navpoint = true;
                }
            }
            if(navpoint)
            {
                // In that case the first accepted coordinate is appended at the end, e.g. ring
                // [bad, A, B, C] yields A, B, C, A.
                var first = infos.FirstOrDefault();
                infos.Add(first);
            }
            return infos.ToArray();
        }

        internal CydeTia.Models.Polygon CreatePolygon(List<List<List<double>>> rings)
        {
            // Stores the given list itself as rings, so later edits to that list show up in the
            // returned polygon.
            return new CydeTia.Models.Polygon()
            {
                rings = rings
            };
        }

        internal static void DrawGeometry(Graphics graphics, IGeometry geometry, MapRenderer renderer, Brush brush, Pen pen, CoordinateTransformation sourceTransformation, CoordinateTransformation targetTransformation)
        {
            // An empty geometry draws nothing and is never cast.
            if (!geometry.Coordinates.Any())
            {
                return;
            }
            // Only Polygon is handled; only the exterior ring is projected, so holes are neither
            // cut from the fill nor outlined.
            NetTopologySuite.Geometries.Polygon polygon = (NetTopologySuite.Geometries.Polygon)geometry;
            GraphicsPath graphicsPath = new GraphicsPath();
            System.Collections.Generic.List<PointF> pointFs = new System.Collections.Generic.List<PointF>();
            foreach (Coordinate item in polygon.ExteriorRing.Coordinates)
            {
                pointFs.Add(ProjectToScreen(item.X, item.Y, renderer, sourceTransformation, targetTransformation));
            }

            graphicsPath.AddPolygon(pointFs.ToArray());
            // Anti-aliasing is switched on for the whole Graphics object and stays on after this
            // call.
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Fill comes first and the outline is drawn afterwards so the edge stays visible on
            // top of the fill.
            graphics.FillPath(brush, graphicsPath);
            graphics.DrawPolygon(pen, pointFs.ToArray());
        }

        /// <summary>
        /// Draws the polygon into a tile image: each vertex goes to global pixel space at
        /// zoomLevel, then is shifted so (minX, minY) is the tile's top-left corner.
        /// </summary>
        internal void RenderPolygon(int zoomLevel, int minX, int minY, NetTopologySuite.Geometries.Geometry geometry, Graphics bitmap, SolidBrush brush, Pen pen)
        {
            NetTopologySuite.Geometries.Polygon polygon = (NetTopologySuite.Geometries.Polygon)geometry;
            System.Drawing.Point[] pointArray = new System.Drawing.Point[polygon.ExteriorRing.Coordinates.Count()];
            for (int i = 0; i < polygon.ExteriorRing.Coordinates.Count(); i++)
            {
                Coordinate pixel = polygon.ExteriorRing.Coordinates[i];
                CoordinateProjection.ToPixel(pixel.X, pixel.Y, zoomLevel, out var centerX, out var centerY);
                // Example: if ToPixel gives (1300, 900) and the origin is (1024, 768), the point
                // lands at (276, 132) inside the tile.
                int num1 = centerX - minX;
                int num2 = centerY - minY;
                pointArray[i] = new System.Drawing.Point(num1, num2);
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(pointArray);
            bitmap.SmoothingMode = SmoothingMode.AntiAlias;
            bitmap.FillPath(brush, path);
            bitmap.DrawPolygon(pen, pointArray);
        }
        /// <summary>
        /// Hands back the edge pen and fill brush of a SimpleFillSymbolInfo; any other SymbolInfo
        /// type fails at the cast.
        /// </summary>
        internal static void GetFillPens(SymbolInfo symbol, out Pen pen, out SolidBrush brush)
        {
            SimpleFillSymbolInfo symbolInfo = (SimpleFillSymbolInfo)symbol;

            pen = symbolInfo.EdgesPen;
            brush = symbolInfo.BrushPen;
        }
        public SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase source, CoordinateTransformation transformation)
        {
            // The source must be a model Polygon; with the as-cast any other type leaves
            // geometryBase null.
            var geometryBase = source as CydeTia.Models.Polygon;
            var geometry = new SharpKml.Dom.Polygon
            {
                OuterBoundary = new OuterBoundary
                {
                    LinearRing = new SharpKml.Dom.LinearRing
                    {
                        Coordinates = new CoordinateCollection()
                    }
                }
            };
            // Ring 0 becomes the KML outer boundary; each vertex goes through
            // SpatialReferenceHelper.Transform with the flag true before it is stored.
            var coordinates = GetRingCoordinates(geometryBase, 0);
            foreach (var item in coordinates)
            {
                double X = item.X, Y = item.Y;
                SpatialReferenceHelper.Transform(ref X, ref Y, transformation, true);
                // KML stores longitude first, so X goes to Longitude and Y to Latitude.
                geometry.OuterBoundary.LinearRing.Coordinates.Add(new SharpKml.Base.Vector()
                {
                    Latitude = Y,
                    Longitude = X
                });
            }

            int index = 0;
            foreach (List<List<double>> ring in geometryBase.rings)
            {
                // index counts rings from 1, so index - 1 is the current ring's position in rings
                // and index 1 (the shell) is skipped here.
                index++;
                // 1 环是外环
                if (index != 1)
                {
                    var inners = GetRingCoordinates(geometryBase, index - 1);
                    InnerBoundary innerBoundary = new InnerBoundary()
                    {
                        LinearRing = new SharpKml.Dom.LinearRing
                        {
                            Coordinates = new CoordinateCollection()
                        }
                    };

                    foreach (var item in inners)
                    {
                        double X = item.X, Y = item.Y;
                        SpatialReferenceHelper.Transform(ref X, ref Y, transformation, true);
                        innerBoundary.LinearRing.Coordinates.Add(new SharpKml.Base.Vector()
                        {
                            Latitude = Y,
                            Longitude = X
                        });
                    }
                    geometry.AddInnerBoundary(innerBoundary);
                }
            }

            return geometry;
        }

        /// <summary>
        /// Copies the [x, y] pairs of one ring into Coordinates; each pair must have at least two
        /// values, and extra values are ignored.
        /// </summary>
        internal Coordinate[] GetRingCoordinates(CydeTia.Models.Polygon polygon, int ringIndex)
        {
            List<List<double>> coordinates = polygon.rings[ringIndex];
            Coordinate[] array = new Coordinate[coordinates.Count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = new Coordinate(coordinates[i][0], coordinates[i][1]);
            }
            return array;
        }

        /// <summary>
        /// Produces the model ring lists from a NetTopologySuite Polygon, with the shell first and
        /// the holes after it in their own order, matching what BuildPolygon expects.
        /// </summary>
        internal System.Collections.Generic.List<List<List<double>>> ExtractRings(IGeometry geometry, CoordinateTransformation transformation, bool inverse, int? precision = null)
        {
            List<List<List<double>>> list = new List<List<List<double>>>();
            var polygon = (NetTopologySuite.Geometries.Polygon)geometry;

            List<ILineString> rings = new List<ILineString>() { polygon.ExteriorRing };
            rings.AddRange(polygon.Holes);

            foreach (ILineString interior in rings)
            {
                List<List<double>> ring = new List<List<double>>();
                foreach (Coordinate coordinate in interior.Coordinates)
                {
                    List<double> collection = new List<double>();
                    double X = coordinate.X, Y = coordinate.Y;
                    // Rounding is applied to the source coordinates before any transformation, so
                    // transformed output is not rounded.
                    RoundCoordinates(precision, ref X, ref Y);
                    collection.Add(X);
                    collection.Add(Y);

                    ring.Add(collection);
                }
                list.Add(ring);
            }

            // With a null transformation the rings come back in the geometry's own coordinate
            // system.
            if (transformation != null)
            {
                SpatialReferenceHelper.Transform(ref list, transformation, inverse);
            }
            return list;
        }

        /// <summary>
        /// Reprojects all polygon features in place and fills envelope from the transformed
        /// coordinates; any GeometryBase that is not a Polygon is cast to MultiPolygon.
        /// </summary>
        public void TransformFeatures(ref System.Collections.Generic.List<FeatureVM> features, CoordinateTransformation transformation, bool  inverse, ref CydeTia.Models.Envelope envelope)
        {
            int index = 0;
            // 结果集合
            List<double> points_X = new List<double>();
            List<double> points_Y = new List<double>();
            // First pass: flattens every vertex of every ring of every feature into points_X and
            // points_Y, in feature, polygon, ring and vertex order.
            foreach (var item in features)
            {
                if(item.GeometryBase is CydeTia.Models.Polygon)
                {
                    var     polygon = (CydeTia.Models.Polygon)item.GeometryBase;
                    CollectCoordinates(ref points_X, ref points_Y, polygon);
                }
                else
                {
                    foreach (var polygon in ((CydeTia.Models.MultiPolygon)item.GeometryBase).Polygons)
                    {
                        CollectCoordinates(ref points_X, ref points_Y, polygon);
                    }
                }
            }

            var new_points_X = points_X.ToArray();
            var new_points_Y = points_Y.ToArray();
            // 转换坐标
            SpatialReferenceHelper.Transform(ref new_points_X, ref new_points_Y, transformation, inverse);
            // 更新坐标
            foreach (var item in features)
            {
                if(item.GeometryBase is CydeTia.Models.Polygon)
                {
                    var polygon = (CydeTia.Models.Polygon)item.GeometryBase;
                    ApplyCoordinates(new_points_X, new_points_Y, ref polygon, ref index);
                }
                else
                {
                    var multiPolygon = (CydeTia.Models.MultiPolygon)item.GeometryBase;
                    for (int i = 0; i < multiPolygon.Polygons.Count; i++)
                    {
                        var tmp = multiPolygon.Polygons[i];
                        ApplyCoordinates(new_points_X, new_points_Y, ref tmp, ref index);
                    }
                }
            }

            // The envelope is computed from the transformed arrays, so it is in the target
            // coordinate system.
            ComputeEnvelope(ref envelope, new_points_X, new_points_Y);
        }
        private void CollectCoordinates(ref List<double> xs, ref List<double> ys, CydeTia.Models.Polygon polygon)
        {
            foreach (List<List<double>> collection in polygon.rings)
            {
                foreach (List<double> coordinate in collection)
                {
                    xs.Add(coordinate[0]);
                    ys.Add(coordinate[1]);
                }
            }
        }

        /// <summary>
        /// Writes the transformed values into the existing [x, y] lists in place and advances index
        /// past this polygon's vertices, so the next polygon resumes where this one ended.
        /// </summary>
        private void ApplyCoordinates(double[] xs, double[] ys, ref CydeTia.Models.Polygon polygon, ref int index)
        {
            foreach (List<List<double>> collection in polygon.rings)
            {
                foreach (List<double> coordinate in collection)
                {
                    coordinate[0] = xs[index];
                    coordinate[1] = ys[index];
                    index++;
                }
            }
        }
    }
}
