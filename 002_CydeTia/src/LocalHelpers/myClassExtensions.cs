/*
 * Graphics extension methods that draw small marker shapes inside a square of side sideLength
 * whose top-left corner is the current origin. No offset is taken, so callers position a shape by
 * transforming the Graphics object first. Shared private helpers supply the diamond and triangle
 * vertices to both the fill and the outline variants, so each pair covers the same outline.
 * Crosses are drawn as two lines.
 */
using System;

using System.Drawing.Drawing2D;
using System.Drawing;

namespace ShapeDrawing
{
    internal static class GraphicsExtensions
    {
        public static void FillDiamond(this Graphics grfx, Brush brush, float sideLength)
        {
            PointF[] pts = DiamondPoints(sideLength);
            grfx.FillPolygon(brush, pts);
        }

        /// <summary>
        /// The vertices are the midpoints of the square's left, bottom, right and top edges. For
        /// sideLength 10 they are (0,5), (5,10), (10,5) and (5,0), with y growing downward.
        /// </summary>
        private static PointF[] DiamondPoints(float sideLength)
        {
            float Side = sideLength;
            float side2 = Side / 2.0F;

            return new PointF[]
            {
                new PointF(0.0F, side2),
                new PointF(side2, Side),
                new PointF(Side,  side2),
                new PointF(side2, 0.0F),
            };

        }
        public static void DrawDiamond(this Graphics grfx, Pen pen, float sideLength)
        {
            PointF[] pts = DiamondPoints(sideLength);
            grfx.DrawPolygon(pen, pts);
        }


        /// <summary>
        /// Draws a vertical and a horizontal line through the centre. For sideLength 8 they run
        /// along x=4 and y=4.
        /// </summary>
        public static void DrawCross(this Graphics grfx, Pen pen, float sideLength)
        {
            float Side = sideLength;
            float side2 = Side / 2.0F;

            grfx.DrawLine(pen, side2, 0f, side2, Side);
            grfx.DrawLine(pen, 0f, side2, Side, side2);
        }

        /// <summary>
        /// Draws lines joining opposite corners of the square.
        /// </summary>
        public static void DrawDiagonalCross(this Graphics grfx, Pen pen, float sideLength)
        {
            float Side = sideLength;

            grfx.DrawLine(pen, 0.0f, Side, Side, 0.0f);
            grfx.DrawLine(pen, 0.0f, 0.0f, Side, Side);
        }

        public static void FillTriangle(this Graphics grfx, Brush brush, float sideLength)
        {
            PointF[] pts = TrianglePoints(sideLength);
            grfx.FillPolygon(brush, pts);
        }

        private static PointF[] TrianglePoints(float sideLength)
        {
            // x^2 - (1/2x) ^2 = z^2
            // x - theside, 1/2x - sideptr
            float side = Convert.ToSingle(Math.Sqrt(Math.Pow(sideLength, 2.0) - Math.Pow(sideLength * 0.5, 2.0)));
            // For sideLength 10, side is about 8.66 and side2 is 5.
            float side2 = sideLength / 2.0F;

            // The apex sits at the top middle and the base runs along y=side. The triangle
            // therefore fills only the upper part of the square, for example down to y≈8.66 of 10.
            return new PointF[]
                {
                    new PointF(0.0F,  side),
                    new PointF(side2, 0.0F),
                    new PointF(sideLength,   side),
                };
        }

        public static void DrawTriangle(this Graphics grfx, Pen pen, float sideLength)
        {
            PointF[] pts = TrianglePoints(sideLength);
            grfx.DrawPolygon(pen, pts);
        }
    }
}
