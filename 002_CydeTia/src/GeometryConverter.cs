/*
 * Converts polygon geometry between the project's nested ring lists (each ring a list of [x, y]
 * lists, outer ring first), NetTopologySuite polygons and KML polygons, reprojecting coordinates
 * through CoordinateTransformFactory, and draws NetTopologySuite polygons onto an IGraphics
 * surface. TransformFeatures and its two private helpers share one ordering rule: coordinates are
 * flattened and then written back in the same feature, polygon, ring and point order, so a single
 * running index lines up both passes. Screen projection, finiteness checks and rounding come from
 * the GeometryHelpers base class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Spatial;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using CydeTia.Models;
using SharpKml.Base;
using OSGeo.OSR;
using OSGeo.OGR;
using Envelope = CydeTia.Models.Envelope;
using Polygon = CydeTia.Models.Polygon;
using MultiPolygon = CydeTia.Models.MultiPolygon;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using ILineString = NetTopologySuite.Geometries.LineString;
using Microsoft.Spatial;
using GraphicsImplementation;
using MapRendering;
// ReSharper disable InconsistentNaming

internal class GeometryConverter : GeometryHelpers
{
    internal static void FillPolygonWithOutline(IGraphics graphics, IGeometry geometry, MapRenderer renderer, Brush brush, Pen pen)
    {
        // Empty geometries draw nothing; any non-empty geometry must be a NetTopologySuite Polygon
        // or the cast below throws InvalidCastException.
        if (geometry.Coordinates.Count() == 0)
            return;
        var polygon = (NetTopologySuite.Geometries.Polygon)geometry;
        var path = new GraphicsPath();
        var points = new List<PointF>();
        // Only the exterior ring's coordinates are projected to screen points through
        // ToScreenPoint; interior rings are not added to the path.
        foreach (var coordinate in polygon.ExteriorRing.Coordinates)
        {
            points.Add(ToScreenPoint(coordinate.X, coordinate.Y, renderer));
        }
        path.AddPolygon(points.ToArray());
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // The fill is painted before the outline so the pen stroke sits on top of the filled edge.
        graphics.FillPath(brush, path);
        graphics.DrawPolygon(pen, points.ToArray());
    }

    internal static void GetSymbolPens(SymbolInfo symbol, out Pen pen, out SolidBrush brush)
    {
        // The cast throws InvalidCastException for any symbol that is not a SimpleFillSymbolInfo.
        var fillSymbol = (SimpleFillSymbolInfo)symbol;
        pen = fillSymbol.EdgesPen;
        brush = fillSymbol.BrushPen;
    }

    internal void DrawPolygonAtOffset(int zoom, int offsetX, int offsetY, NetTopologySuite.Geometries.Geometry geometry,
        IGraphics graphics, SolidBrush brush, Pen pen)
    {
        var polygon = (NetTopologySuite.Geometries.Polygon)geometry;
        var coordinates = polygon.ExteriorRing.Coordinates;
        var points = new System.Drawing.Point[coordinates.Count()];
        for (var i = 0; i < coordinates.Count(); i++)
        {
            var coordinate = coordinates[i];
            int pixelX, pixelY;
            // Each coordinate becomes an absolute pixel position at the given zoom and is then
            // shifted by the offset, so pixel (1300, 700) with offset (1024, 512) is drawn at
            // (276, 188).
            CoordinateProjection.ToPixel(coordinate.X, coordinate.Y, zoom, out pixelX, out pixelY);
            points[i] = new System.Drawing.Point(pixelX - offsetX, pixelY - offsetY);
        }
        var path = new GraphicsPath();
        path.AddPolygon(points);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.FillPath(brush, path);
        graphics.DrawPolygon(pen, points);
    }

    public SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase theGeom, CoordinateTransformation toWGS84)
    {
        var thePolygon = theGeom as Polygon;
        var theKmlMPolygon = new SharpKml.Dom.Polygon
        {
            OuterBoundary = new SharpKml.Dom.OuterBoundary { LinearRing = new SharpKml.Dom.LinearRing() }
        };

        // Ring 0 becomes the KML outer boundary; each point is transformed with direction true and
        // stored with y as latitude and x as longitude.
        var rspatialPolygontmp = GetRingCoordinates(thePolygon, 0);
        theKmlMPolygon.OuterBoundary.LinearRing.Coordinates = new SharpKml.Dom.CoordinateCollection();
        foreach (var coordinates in rspatialPolygontmp)
        {
            var x = coordinates.X;
            var y = coordinates.Y;
            CoordinateTransformFactory.TransformPoint(ref x, ref y, toWGS84, true);
            theKmlMPolygon.OuterBoundary.LinearRing.Coordinates.Add(new Vector
            {
                Latitude = y,
                Longitude = x
            });
        }


        // ii counts rings one-based, so the first pass is skipped and the second reads ring index
        // 1; with three rings, rings 1 and 2 become inner boundaries in that order.
        var ii = 0;
        foreach (var ring in thePolygon.rings)
        {
            ii += 1;
            if (ii == 1) // skip the outer ring since it's already added above
                continue;
            var ringTMP = GetRingCoordinates(thePolygon, ii - 1);
            var tmp = new SharpKml.Dom.InnerBoundary { LinearRing = new SharpKml.Dom.LinearRing() };

            tmp.LinearRing.Coordinates = new SharpKml.Dom.CoordinateCollection();

            foreach (var coordinates in ringTMP)
            {
                var x = coordinates.X;
                var y = coordinates.Y;
                CoordinateTransformFactory.TransformPoint(ref x, ref y, toWGS84, true);
                tmp.LinearRing.Coordinates.Add(new Vector
                {
                    Latitude = y,
                    Longitude = x
                });
            }

            theKmlMPolygon.AddInnerBoundary(tmp);
        }

        return theKmlMPolygon;
    }

    internal Coordinate[] GetRingCoordinates(Polygon theGeom, int slice) // slice indicated which ring
    {
        // Each position contributes its first two values as X and Y and any further values are
        // ignored; slice must be a valid ring index or the indexer throws.
        var tmp = theGeom.rings[slice];
        var rspatialPolygon = new Coordinate[tmp.Count];
        for (var i = 0; i < rspatialPolygon.Length; i++)
        {
            var x = tmp[i][0];
            var y = tmp[i][1];
            rspatialPolygon[i] = new Coordinate(x, y);
        }
        return rspatialPolygon;
    }

    internal List<List<List<double>>> ToCoordinateRings(IGeometry thePolygon,
        CoordinateTransformation toWgs84,
        bool direction,
        int? roundTo = null
    )
    {
        var rings = new List<List<List<double>>>();
        var poly = (NetTopologySuite.Geometries.Polygon)thePolygon;
        //first add the shell's rings

        //create an array of rings (extRing is first) and then add the holes (if any)
        //by adding them into the same array
        var exteriorRings = new List<ILineString> { poly.ExteriorRing };
        // Holes follow the shell in the output, matching the outer-first order that BuildPolygon
        // and ToKmlGeometry read.
        exteriorRings.AddRange(poly.Holes);

        // ReSharper disable once LoopCanBeConvertedToQuery
        foreach (var ring in exteriorRings)
        {
            var tmpRing = new List<List<double>>();
            foreach (var coordinate in ring.Coordinates)
            {
                var xy = new List<double>();
                double x = coordinate.X;
                double y = coordinate.Y;
                // Rounding happens before any reprojection, so roundTo counts digits in the source
                // units; a null or negative roundTo leaves values unchanged.
                RoundCoordinate(roundTo, ref x, ref y);
                xy.Add(x);
                xy.Add(y);
                tmpRing.Add(xy);
            }
            rings.Add(tmpRing);
        }
        //transform the CS if requested
        if (toWgs84 != null)
            CoordinateTransformFactory.TransformPoints(ref rings, toWgs84, direction);
        return rings;
    }

    public void TransformFeatures(ref List<FeatureVM> theFeatureVMs, CoordinateTransformation toWGS84,
        bool direction, ref Envelope theEnvelope)
    {
        // ii is the shared read position in the transformed arrays and keeps advancing across all
        // features, so it must not be reset per feature.
        var ii = 0;

        var xArr = new List<double>();
        var yArr = new List<double>();

        // convert the input polygons into single points; this allows for easy calculation of the bounding box in the new CS

        foreach (var f in theFeatureVMs)
        {
            // Anything that is not a Polygon is treated as a MultiPolygon; any other geometry type
            // throws InvalidCastException at the cast.
            if (f.GeometryBase is Polygon)
            {
                var p = (Polygon)f.GeometryBase;
                MakePolygonInLockstep(ref xArr, ref yArr, p);
            }
            else //must be multipolygon
            {
                foreach (var p in ((MultiPolygon)f.GeometryBase).Polygons)
                {
                    MakePolygonInLockstep(ref xArr, ref yArr, p);
                }
            }
        }

        //make input in-to array
        var x = xArr.ToArray();
        var y = yArr.ToArray();

        // All points are reprojected in one call; the write-back below relies on the transformed
        // arrays keeping the original point order.
        CoordinateTransformFactory.TransformCoordinates(ref x, ref y, toWGS84, direction);

        //go back through and restore original geometry, but using the new, transformed values
        foreach (var f in theFeatureVMs)
        {

            // This pass must visit features, polygons, rings and points in exactly the order of
            // the first pass; features with 5 and 4 points read indices 0 to 4 and then 5 to 8.
            if (f.GeometryBase is Polygon)
            {
                var p = (Polygon)f.GeometryBase;
                GeometryCommon(x, y, ref p, ref ii);
            }
            else //must be multipolygon
            {
                var mp = (MultiPolygon)f.GeometryBase;
                for (var kk = 0; kk < mp.Polygons.Count; kk++)
                {
                    var p = mp.Polygons[kk];
                    GeometryCommon(x, y, ref p, ref ii);
                }
            }


        }
        // The envelope is rebuilt from the transformed values, so it ends up in the target
        // coordinate system.
        UpdateBasedOffTransformedXY(ref theEnvelope, x, y);
    }

    private void MakePolygonInLockstep(ref List<double> xArr, ref List<double> yArr, Polygon p)
    {
        foreach (var ring in p.rings)
        {
            foreach (var xy in ring)
            {
                // Points are appended, so earlier polygons keep the lower indices.
                xArr.Add(xy[0]);
                yArr.Add(xy[1]);
            }
        }
    }
    private void GeometryCommon(double[] x, double[] y, ref Polygon p, ref int ii)
    {
        foreach (var ring in p.rings)
        {
            foreach (var xy in ring)
            {
                // The existing [x, y] lists are overwritten, so each feature's geometry is changed
                // in place rather than rebuilt.
                xy[0] = x[ii];
                xy[1] = y[ii];
                ii++;
            }
        }
    }

    internal NetTopologySuite.Geometries.Polygon BuildPolygon(List<List<List<double>>> rspatialPolygontmp)
    {
        // An empty ring list yields null rather than an empty polygon.
        if (rspatialPolygontmp.Count == 0)
            return null;

        var innerRings = new List<Coordinate[]>();

        for (var i = 1; i < rspatialPolygontmp.Count; i++)
            innerRings.Add(ListListListToCoordinate(rspatialPolygontmp[i]));

        // Ring 0 becomes the shell and every later ring a hole; LinearRing requires closed rings,
        // which is why ListListListToCoordinate re-closes a ring whose first point was dropped.
        var poly = new NetTopologySuite.Geometries.Polygon(new LinearRing(ListListListToCoordinate(rspatialPolygontmp[0])),
            innerRings.Select(c => new LinearRing(c)).ToArray())
        {
            // Every polygon built here gets SRID 102100, whatever system its coordinates are in.
            SRID = 102100
        };
        return poly;
    }

    private Coordinate[] ListListListToCoordinate(List<List<double>> rspatialPolygontmp)
    {
        var results = new List<Coordinate>();
        var badXY = false;
        for (var i = 0; i < rspatialPolygontmp.Count; i++)
        {
            var tmp = rspatialPolygontmp[i];
            // Positions with a NaN or infinite part are dropped; only a bad first position sets
            // badXY.
            if (IsFiniteCoordinate(tmp[0], tmp[1]))
                results.Add(new Coordinate(tmp[0], tmp[1]));
            else if (i == 0)
                badXY = true;
        }

        // When the first position was dropped, the first kept position is appended as the closing
        // point, so [bad, A, B, C, bad] becomes [A, B, C, A].
        if (badXY) // close the ring by the most agreeable and most accessible means possible
        {
            var firstNode = results.FirstOrDefault();
            results.Add(firstNode);
        }
        return results.ToArray();
    }
    internal static Polygon CreatePolygon(List<List<List<double>>> spatialPolygontmp)
    {
        // The rings are assigned as given, with no check of ring order or closure.
        var theRet = new Polygon { rings = spatialPolygontmp };
        return theRet;
    }
}
