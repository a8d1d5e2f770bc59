/*
 * Extension methods on Graphics that draw small marker shapes. Each shape fits in a square from
 * (0,0) to (markerSize, markerSize) in the current coordinate space, so the caller must translate
 * the Graphics to place a marker. The fill and outline versions of the diamond share the same
 * point builder, and so do those of the triangle, so each pair covers exactly the same area.
 */
using Licensing2;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ShapeExtensions
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal static class GraphicsExtensions
    {
        static GraphicsExtensions()
        {
            LicenseManager.Validate(typeof(GraphicsExtensions));
        }

        public static void FillDiamond(this Graphics Graphics, Brush b, float markerSize)
        {
            PointF[] rombus = CreateRombusPoints(markerSize);
            Graphics.FillPolygon(b, rombus);
        }

        private static PointF[] CreateRombusPoints(float markerSize)
        {
            // For markerSize 10 the points are (0,5), (5,10), (10,5) and (5,0), the midpoints of
            // the square's four edges, which form a diamond.
            float halfMarkerSize = markerSize / 2;
            return new PointF[] {
                    new PointF(0f,halfMarkerSize),
                    new PointF(halfMarkerSize,markerSize),
                    new PointF(markerSize,halfMarkerSize),
                    new PointF(halfMarkerSize,0f)
                };
        }

        public static void DrawDiamond(this Graphics Graphics, Pen p, float markerSize)
        {
            PointF[] rombus = CreateRombusPoints(markerSize);
            Graphics.DrawPolygon(p, rombus);
        }

        public static void DrawCross(this Graphics Graphics, Pen p, float markerSize)
        {
            // Draws one vertical and one horizontal line through the centre of the square.
            float middle = markerSize / 2;
            Graphics.DrawLine(p, middle, 0, middle, markerSize);
            Graphics.DrawLine(p, 0, middle, markerSize, middle);
        }

        public static void DrawDiagonalCross(this Graphics Graphics, Pen p, float markerSize)
        {
            // Draws the two corner-to-corner diagonals, which form an X.
            Graphics.DrawLine(p, 0, markerSize, markerSize, 0);
            Graphics.DrawLine(p, 0, 0, markerSize, markerSize);
        }

        public static void FillTriangle(this Graphics Graphics, Brush b, float size)
        {
            PointF[] triangle = CreateUpTrianglePoints(size);
            Graphics.FillPolygon(b, triangle);
        }

        private static PointF[] CreateUpTrianglePoints(float markerSize)
        {
            // The height of an equilateral triangle is sqrt(s² − (s/2)²) = s·√3/2, so for size 10
            // it is about 8.66. With y growing downward, the apex sits at (5,0) and the base at
            // y≈8.66, so the triangle points up and does not fill the whole square.
            float height = Convert.ToSingle(Math.Sqrt((Math.Pow(markerSize, 2)) - (Math.Pow(0.5 * markerSize, 2))));
            float halfSize = markerSize / 2;
            return new PointF[] {
                    new PointF(0f,height),
                    new PointF(halfSize,0f),
                    new PointF(markerSize,height)
                };
        }

        public static void DrawTriangle(this Graphics Graphics, Pen p, float markerSize)
        {
            PointF[] triangle = CreateUpTrianglePoints(markerSize);
            Graphics.DrawPolygon(p, triangle);
        }
    }
}
