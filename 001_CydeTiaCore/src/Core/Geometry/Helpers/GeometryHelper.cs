/*
 * Converts geometry between GDAL/OGR, WKT, Entity Framework DbGeometry and Microsoft.Spatial
 * Geography, and maps coordinates to screen pixels. The WKT paths strip a zero third ordinate
 * before parsing. The instance helpers (envelope, rounding, finiteness, Geography building) are
 * meant to be inherited, as PolylineConverter does.
 */
using Microsoft.Spatial;
using OSGeo.OGR;
using OSGeo.OSR;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace SpatialInterop
{
    internal class SpatialConverter
    {
        internal static System.Data.Entity.Spatial.DbGeometry FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            string geomText;
            geometry.ExportToWkt(out geomText);
            // Removes a third ordinate only when it is exactly " 0" after two tokens and before a
            // comma or closing parenthesis, so "LINESTRING (1 2 0, 3 4 0)" becomes "LINESTRING (1
            // 2, 3 4)"; a nonzero Z such as " 5" is kept.
            geomText = Regex.Replace(geomText, @"(?<=[^\s,()]+\s+[^\s,()]+)\s+0(?=\s*[,)])", "");
            var dbGeometry = System.Data.Entity.Spatial.DbGeometry.FromText(geomText);
            return dbGeometry;
        }
        internal static System.Data.Entity.Spatial.DbGeometry FromWkt(string wkt)
        {
            var geomText = Regex.Replace(wkt, @"(?<=[^\s,()]+\s+[^\s,()]+)\s+0(?=\s*[,)])", "");
            var dbGeometry = System.Data.Entity.Spatial.DbGeometry.FromText(geomText);
            return dbGeometry;
        }
        /// <summary>
        /// Zero, NaN and infinite values are skipped, so a real coordinate of 0 never sets a bound.
        /// If every value in an array is skipped, LINQ Min and Max throw InvalidOperationException
        /// on the empty sequence.
        /// </summary>
        internal void ComputeEnvelope(
            ref CydeTia.Models.Envelope envelope,
            double[] xs,
            double[] ys)
        {
            var validX = xs.Where(x => !double.IsNaN(x) && !double.IsInfinity(x) && x != 0);
            var validY = ys.Where(y => !double.IsNaN(y) && !double.IsInfinity(y) && y != 0);
            envelope.xmin = validX.Min(x => x);
            envelope.xmax = validX.Max(x => x);
            envelope.ymin = validY.Min(y => y);
            envelope.ymax = validY.Max(y => y);
        }
        internal static PointF ProjectToScreen(
            double x,
            double y,
            GeometryCore.MapRenderer renderer,
            CoordinateTransformation geographicTransformation,
            CoordinateTransformation projectedTransformation)
        {
            var location = new PointF();
            // A value of 4326 selects the branch that uses geographicTransformation; any other
            // value uses projectedTransformation. A null transformation means the coordinates are
            // used as given.
            if (renderer.Brightness == 4326)
            {
                if (geographicTransformation != null)
                    CydeTia.Helpers.SpatialReferenceHelper.Transform(ref x, ref y, geographicTransformation, true);

                location.X = (float)(x / renderer.GetPixelSize() - renderer.GetRotation());
                location.Y = (float)(renderer.GetZoom() - y / renderer.GetScaleFactor());
            }
            else
            {
                if (projectedTransformation != null)
                    CydeTia.Helpers.SpatialReferenceHelper.Transform(ref x, ref y, projectedTransformation, false);

                // Derives the map height from the easting span and the window's aspect ratio; for
                // example, easting 100 on a 400-wide, 200-high window gives 50. The top-left map
                // corner is then OriginX minus half that span, and OriginY plus half the height
                // times MapScale.
                var scaleDenom = renderer.GetEasting() * renderer.GetRenderContext().Window.Height / renderer.GetRenderContext().Window.Width;
                var mapMinX = renderer.OriginX - renderer.GetEasting() * 0.5;
                var mapMinY = (renderer.OriginY + (scaleDenom * 0.5) * renderer.MapScale);
                location.X = (float)((x - mapMinX) / renderer.GetNorthing());
                // Subtracting y from the top edge flips the axis, so larger map y values give
                // smaller screen Y.
                location.Y = (float)((mapMinY - y) / renderer.GetResolution());
            }
            return location;
        }
        internal bool IsFinitePair(double x, double y)
        {
            return !double.IsNaN(x) && !double.IsNaN(y) && !double.IsInfinity(x) && !double.IsInfinity(y);
        }
        internal void RoundCoordinates(
            int? decimals,
            ref double x,
            ref double y)
        {
            // Null or negative decimals leave both values unchanged. Math.Round rounds midpoints
            // to even by default, so with 0 digits 2.5 becomes 2. With 2 digits, 1.23456 becomes
            // 1.23.
            if (decimals != null)
            {
                if (decimals >= 0)
                {
                    var digits = decimals.Value;
                    x = Math.Round(x, digits);
                    y = Math.Round(y, digits);
                }
            }
        }
        internal Geography BuildGeography(List<List<List<double>>> paths, SpatialType type)
        {
            var spatialBuilder = SpatialBuilder.Create();
            var geographyPipeline = spatialBuilder.GeographyPipeline;
            geographyPipeline.SetCoordinateSystem(CoordinateSystem.DefaultGeography);
            geographyPipeline.BeginGeography(type);
            // Only polygons keep each path as its own figure. Every other type joins all paths, in
            // order, into a single figure.
            var figures = type == SpatialType.Polygon ? paths : new List<List<List<double>>> { paths.SelectMany(x => x).ToList() };
            foreach (var positions in figures)
            {
                var positionsCount = positions.Count;
                if (positionsCount > 0)
                {
                    var figurePos = positions[0];
                    // Each position list is stored as [x, y], but GeographyPosition takes latitude
                    // first, so index 1 is passed before index 0.
                    geographyPipeline.BeginFigure(new GeographyPosition(figurePos[1], figurePos[0]));
                    for (int i = 1; i < positionsCount; i++)
                    {
                        var position = positions[i];
                        geographyPipeline.LineTo(new GeographyPosition(position[1], position[0]));
                    }
                    geographyPipeline.EndFigure();
                }
            }
            geographyPipeline.EndGeography();
            return spatialBuilder.ConstructedGeography;
        }
    }
}
