/*
 * Shared geometry utilities inherited by GeometryConverter: finiteness checks and rounding of
 * coordinates, envelope recomputation from transformed arrays, map-to-screen projection for a
 * MapRenderer, WKT conversion to DbGeometry, and building Microsoft.Spatial geographies from
 * nested [x, y] ring lists. The only shared state is a static transform built from two resource
 * strings and used by ToScreenPoint.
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
using NetTopologySuite.Geometries;
using Microsoft.Spatial;
using GraphicsImplementation;
using MapRendering;
using Localization;

internal class GeometryHelpers
{
    private static readonly CoordinateTransformation WgsToMercatorProj =
        CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));

    internal static DbGeometry ToDbGeometry(OSGeo.OGR.Geometry geom)
    {
        // The geometry passes through WKT text and no SRID is given to FromText, so the result
        // carries DbGeometry's default coordinate system id.
        geom.ExportToWkt(out var wktstr);
        var dbgeom = DbGeometry.FromText(wktstr);
        return dbgeom;
    }

    internal void UpdateBasedOffTransformedXY(ref Envelope extent, double[] x, double[] y)
    {
        // Zero is filtered out along with NaN and infinity, so x = {0, 5, NaN, -3} gives xmin -3
        // and xmax 5; if nothing remains, Min throws InvalidOperationException.
        var finiteX = x.Where(v => double.IsNaN(v) == false
                                   && double.IsInfinity(v) == false && v != 0);
        var finiteY = y.Where(v => double.IsNaN(v) == false
                                   && double.IsInfinity(v) == false && v != 0);
        extent.xmin = finiteX.Min(v => v);
        extent.xmax = finiteX.Max(v => v);
        extent.ymin = finiteY.Min(v => v);
        extent.ymax = finiteY.Max(v => v);
    }

    internal static PointF ToScreenPoint(double x, double y, MapRenderer theInfo)
    {
        var theOrigin = new PointF();
        // For precision 4326 the point is first run through WgsToMercatorProj and scaled by the
        // renderer's factors; otherwise it is placed against a window built from the renderer's
        // extent and window aspect ratio.
        if (theInfo.precision == 4326)
        {
            CoordinateTransformFactory.TransformPoint(ref x, ref y, WgsToMercatorProj, true);
            theOrigin.X = (float)((x / theInfo.GetScaleDenominator() - theInfo.GetResolution()));
            theOrigin.Y = (float)(theInfo.GetScreenDistance() - (y / theInfo.GetScaleFactor()));
        }
        else
        {
            var units = theInfo.GetExtent() * theInfo.GetSettings().Window.Height / theInfo.GetSettings().Window.Width;
            var left = theInfo.minX - theInfo.GetExtent() * 0.5; // X
            var right = theInfo.minY + units * 0.5 * theInfo.Scale;// Y
            // X grows from the left edge while Y is measured down from the top value, so a larger
            // map y gives a smaller screen y.
            theOrigin.X = (float)((x - left) / theInfo.GetUnitsPerPixel());
            theOrigin.Y = (float)((right - y) / theInfo.GetMetersPerPixel());
        }
        return theOrigin;
    }

    internal bool IsFiniteCoordinate(double x, double y)
    {
        return double.IsNaN(x) == false
               && double.IsNaN(y) == false
               && double.IsInfinity(x) == false
               && double.IsInfinity(y) == false;
    }

    internal void RoundCoordinate(int? roundTo, ref double x, ref double y)
    {
        // Math.Round uses round-half-to-even by default, so 2.5 rounded to 0 digits gives 2.
        if (roundTo.HasValue && roundTo >= 0)
        {
            var roundToInt = roundTo.Value;
            x = Math.Round(x, roundToInt);
            y = Math.Round(y, roundToInt);
        }
    }

    internal Geography BuildGeography(List<List<List<double>>> rings, SpatialType spatialType)
    {
        var builder = SpatialBuilder.Create();
        var pipeline = builder.GeographyPipeline;
        pipeline.SetCoordinateSystem(CoordinateSystem.DefaultGeography);
        pipeline.BeginGeography(spatialType);
        // Polygon input keeps each ring as its own figure; any other spatial type gets all rings
        // concatenated into one figure.
        var figures = spatialType == SpatialType.Polygon ? rings : new List<List<List<double>>> { rings.SelectMany(ring => ring).ToList() };
        foreach (var points in figures)
        {
            var count = points.Count;
            if (count > 0)
            {
                var point = points[0];
                // Positions are stored as [x, y] but GeographyPosition takes latitude first, so y
                // goes in as latitude; empty rings are skipped.
                pipeline.BeginFigure(new GeographyPosition(point[1], point[0]));
                for (var i = 1; i < count; i++)
                {
                    point = points[i];
                    pipeline.LineTo(new GeographyPosition(point[1], point[0]));
                }
                pipeline.EndFigure();
            }
        }
        pipeline.EndGeography();
        return builder.ConstructedGeography;
    }
}
