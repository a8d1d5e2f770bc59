/*
 * Extension methods on Graphics that draw or fill small marker shapes (diamond, cross, X,
 * triangle) inside the square from (0,0) to (size,size). Any placement elsewhere comes from the
 * Graphics transform the caller sets, because every point here is measured from the origin.
 */
using System;
using System.Drawing;


namespace CydeTia.Helpers
{
    internal static class DrawingHelper
    {
        public static void FillDiamond(this Graphics graphics, Brush brush, float size)
        {
            PointF[] _points = _getDiamondPoints(size);

            graphics.FillPolygon(brush, _points);
        }

        /// <summary>
        /// The four corners are the midpoints of the square's sides: left, bottom, right, top. With
        /// size 10 they are (0,5), (5,10), (10,5), (5,0).
        /// </summary>
        private static PointF[] _getDiamondPoints(float size)
        {
            float half = size / 2;

            PointF[] points = { new PointF(0, half), new PointF(half, size), new PointF(size, half), new PointF(half, 0) };
            return points;
        }

        public static void DrawDiamond(this Graphics graphics, Pen pen, float size)
        {
            PointF[] _points = _getDiamondPoints(size);

            graphics.DrawPolygon(pen, _points);
        }

        /// <summary>
        /// Draws one vertical and one horizontal line through the centre of the square.
        /// </summary>
        public static void DrawCross(this Graphics graphics, Pen pen, float size)
        {
            float half = size / 2;

            graphics.DrawLine(pen, half, 0, half, size);

            graphics.DrawLine(pen, 0, half, size, half);
        }

        /// <summary>
        /// Draws the square's two diagonals.
        /// </summary>
        public static void DrawX(this Graphics graphics, Pen pen, float size)
        {
            graphics.DrawLine(pen, 0, size, size, 0);

            graphics.DrawLine(pen, 0, 0, size, size);
        }

        public static void FillTriangle(this Graphics graphics, Brush brush, float size)
        {
            PointF[] _points = _getTrianglePoint(size);

            graphics.FillPolygon(brush, _points);
        }

        /// <summary>
        /// h is the height of an equilateral triangle with side size, sqrt(size² − (size/2)²) =
        /// size·√3/2. With size 10, h ≈ 8.66 and the points are (0,8.66), (5,0), (10,8.66): apex at
        /// the top, base along y = h.
        /// </summary>
        private static PointF[] _getTrianglePoint(float size)
        {
            float h = Convert.ToSingle(Math.Sqrt(Math.Pow(size, 2) - (Math.Pow(0.5 * size, 2))));
            float half = size / 2;
            PointF[] points = { new PointF(0, h), new PointF(half, 0), new PointF(size, h) };
            return points;
        }

        public static void DrawTriangle(this Graphics graphics, Pen pen, float size)
        {
            PointF[] _points = _getTrianglePoint(size);

            graphics.DrawPolygon(pen, _points);
        }
    }
}
