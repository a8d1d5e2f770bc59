/*
 * Extension methods on Graphics that outline or fill small marker shapes. Each shape is drawn in a
 * size-by-size square whose top-left corner is the current origin of the Graphics, so callers
 * translate the Graphics to place a marker. The fill and draw variants of a shape share one point
 * builder.
 */
using System;
using System.Drawing;

namespace MapShapes
{
    internal static class GraphicsShapeExtensions
    {
        #region Diamond Renderer

        public static void FillDiamond(this Graphics graphics, Brush brush, float size)
        {
            PointF[] points = GetDiamondPoints(size);
            graphics.FillPolygon(brush, points);
        }

        /// <summary>
        /// The points are the midpoints of the left, bottom, right and top edges; for size 10 they
        /// are (0,5), (5,10), (10,5) and (5,0).
        /// </summary>
        private static PointF[] GetDiamondPoints(float size)
        {
            float halfsize = size / 2;
            return new PointF[]
            {
                new PointF(0, halfsize),
                new PointF(halfsize, size),
                new PointF(size, halfsize),
                new PointF(halfsize, 0)
            };
        }

        public static void DrawDiamond(this Graphics graphics, Pen pen, float size)
        {
            PointF[] points = GetDiamondPoints(size);
            graphics.DrawPolygon(pen, points);
        }

        #endregion

        #region Cross Renderer

        /// <summary>
        /// Draws a plus sign through the centre of the square.
        /// </summary>
        public static void DrawCross(this Graphics graphics, Pen pen, float size)
        {
            float halfSize = size / 2;
            graphics.DrawLine(pen, halfSize, 0, halfSize, size);
            graphics.DrawLine(pen, 0, halfSize, size, halfSize);
        }

        /// <summary>
        /// Draws an X from corner to corner.
        /// </summary>
        public static void DrawCrossDiagonal(this Graphics graphics, Pen pen, float size)
        {
            graphics.DrawLine(pen, 0, size , size, 0);
            graphics.DrawLine(pen, 0, 0, size, size);
        }

        #endregion

        #region Triangle Renderer

        public static void FillTriangle(this Graphics graphics, Brush brush, float size)
        {
            PointF[] points = GetTrianglePoints(size);
            graphics.FillPolygon(brush, points);
        }

        /// <summary>
        /// Builds an equilateral triangle with side size and its apex at top centre, where height
        /// is sqrt(size² - (size/2)²). For size 10 the height is about 8.66 and the points are (0,
        /// 8.66), (5, 0) and (10, 8.66), so the base sits size - height above the square's bottom
        /// edge.
        /// </summary>
        private static PointF[] GetTrianglePoints(float size)
        {
            float height = Convert.ToSingle(Math.Sqrt(Math.Pow(size, 2) - Math.Pow(0.5 * size, 2)));
            float halfsize = size / 2;
            return new PointF[] 
            {
                new PointF(0, height),
                new PointF(halfsize, 0),
                new PointF(size, height)
            };
        }

        public static void DrawTriangle(this Graphics graphics, Pen pen, float size)
        {
            PointF[] points = GetTrianglePoints(size);
            graphics.DrawPolygon(pen, points);
        }

        #endregion
    }
}
