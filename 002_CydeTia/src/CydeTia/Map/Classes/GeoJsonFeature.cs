using System;
using System.Data.Entity.Spatial;
using System.Drawing;
using System.Linq;
using System.Web;
using GeoCache.Core;
using CydeTia.Models;
using OSGeo.OGR;
namespace GeometryInterop
{
    internal class SpatialHelpers
    {
        /// <summary>
        /// Turn an OGR Geometry into a DbGeometry
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        internal static DbGeometry ToDbGeometry(OSGeo.OGR.Geometry geometry)
        {
            string wkt;
            geometry.ExportToWkt(out wkt);
            return DbGeometry.FromText(wkt);
        }
        /// <summary>
        /// Calculate the extent of the vertices
        /// </summary>
        /// <param name="envelope">The calculated envelope</param>
        /// <param name="vertexX">A list of x values</param>
        /// <param name="vertexY">A list of y values</param>
        internal void ComputeEnvelope(ref Envelope envelope, double[] vertexX, double[] vertexY)
        {
            // We have to filter out NaNs, Infinity's and zeros otherwise we'll get errors buiding the envelope
            vertexX = vertexX.Where(x => !double.IsNaN(x) && !double.IsInfinity(x) && x != 0).ToArray();
            // X and Y are filtered independently, so the two arrays may end up with different
            // lengths.
            vertexY = vertexY.Where(y => !double.IsNaN(y) && !double.IsInfinity(y) && y != 0).ToArray();
            // Determine the min and max
            envelope.xmin = vertexX.Min(x => x);
            envelope.xmax = vertexX.Max(x => x);
            envelope.ymin = vertexY.Min(y => y);
            envelope.ymax = vertexY.Max(y => y);
        }
        /// <summary>
        /// Convert a projected coordinate to a PointF
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        internal static PointF ToPixelPoint(double x, double y, MapViewport m)
        {
            // http://msdn.microsoft.com/en-us/library/aa479538.aspx#Y2008
            PointF point = new System.Drawing.Point();
            // Height follows the renderer's aspect ratio, e.g. extentWidth 1000 on an 800x600
            // surface gives 750.
            double extentHeight = m.extentWidth * m.GetRenderer().size.Height / m.GetRenderer().size.Width;
            double left = m.centerX - m.extentWidth * 0.5;
            // yScale stretches the vertical half-extent before it is added to the centre.
            double top = m.centerY + extentHeight * 0.5 * m.yScale;
            point.X = (float)((x - left) / m.pixelWidth);
            // Screen y grows downward while map y grows upward, so Y is measured down from the top
            // edge.
            point.Y = (float)((top - y) / m.pixelHeight);
            return point;
        }
        /// <summary>
        /// Check if the coordinates are valid
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        internal bool AreValidCoordinates(double x, double y)
        {
            return !double.IsNaN(x) && !double.IsNaN(y) && !double.IsInfinity(x) && !double.IsInfinity(y);
        }
        /// <summary>
        /// Round the coordinates
        /// </summary>
        /// <param name="precision"></param>
        /// <param name="x">N.B. this is a ref, so it modifies the result</param>
        /// <param name="y">N.B. this is a ref, so it modifies the result</param>
        internal void RoundCoordinates(int? precision, ref double x, ref double y)
        {
            // Null or negative precision leaves x and y unchanged; Math.Round throws above 15
            // digits and rounds midpoints to even.
            if (precision.HasValue && precision >= 0)
            {
                int rounding = (int)precision;
                x = Math.Round(x, rounding);
                y = Math.Round(y, rounding);
            }
        }
    }
}
