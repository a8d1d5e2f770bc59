using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphicsImplementation
{
    // The drawing surface the geometry writers draw on (tiles, map images): the System.Drawing calls they use.
    public interface IGraphics
    {
        SmoothingMode SmoothingMode { get; set; }

        void Clear(Color color);

        void DrawImage(Image image, Point point);

        void DrawImage(Image image, PointF point);

        void DrawLines(Pen pen, Point[] points);

        void DrawLines(Pen pen, PointF[] points);

        void DrawPolygon(Pen pen, Point[] points);

        void DrawPolygon(Pen pen, PointF[] points);

        void FillPath(Brush brush, GraphicsPath path);
    }
}
