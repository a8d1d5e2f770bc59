/*
 * Every IGraphics member passes its call, unchanged, to one wrapped System.Drawing Graphics.
 * Drawing code written against the interface therefore lands on whatever surface that Graphics
 * targets, such as a bitmap. The class keeps no state besides the wrapped object. SmoothingMode
 * reads and writes the wrapped object's own setting, so a change here is also seen by any other
 * code that holds the same Graphics.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphicsImplementation
{
    // IGraphics over a System.Drawing (GDI+) Graphics, e.g. Graphics.FromImage(bitmap).
    public class GDIGraphics : IGraphics
    {
        private readonly Graphics graphics;

        /// <summary>
        /// No null check is made, and the class has no Dispose, so the wrapped Graphics stays the
        /// caller's to dispose.
        /// </summary>
        public GDIGraphics(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public SmoothingMode SmoothingMode
        {
            get { return graphics.SmoothingMode; }
            set { graphics.SmoothingMode = value; }
        }

        public void Clear(Color color)
        {
            graphics.Clear(color);
        }

        public void DrawImage(Image image, Point point)
        {
            graphics.DrawImage(image, point);
        }

        public void DrawImage(Image image, PointF point)
        {
            graphics.DrawImage(image, point);
        }

        public void DrawLines(Pen pen, Point[] points)
        {
            graphics.DrawLines(pen, points);
        }

        public void DrawLines(Pen pen, PointF[] points)
        {
            graphics.DrawLines(pen, points);
        }

        public void DrawPolygon(Pen pen, Point[] points)
        {
            graphics.DrawPolygon(pen, points);
        }

        public void DrawPolygon(Pen pen, PointF[] points)
        {
            graphics.DrawPolygon(pen, points);
        }

        public void FillPath(Brush brush, GraphicsPath path)
        {
            graphics.FillPath(brush, path);
        }
    }
}
