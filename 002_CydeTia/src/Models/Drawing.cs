/*
 * Builds 25-pixel legend icons for map symbols. Each class holds the brush or pens its caller
 * sets. GetLegendItem draws a shape onto an ARGB bitmap, encodes the bitmap through ImageEncoder
 * and returns it with the label in a LegendItem. Both classes check their license in a static
 * constructor, which runs before the type is first used.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using System.Security.Principal;
using Newtonsoft.Json.Linq;
using NHibernate.Spatial;
using NHibernate.SqlCommand;
using NHibernate;
using NetTopologySuite.IO;
using System.Data.SqlClient;
using NHibernate.Mapping;
using System.Drawing.Drawing2D;
using System.Data.SqlTypes;
using System.IO.Compression;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;

namespace CydeTia.Models
{
    /// <summary>
    /// Polygon symbol: BrushPen and EdgesPen must both be set before GetLegendItem is called,
    /// because the drawing calls pass them on directly.
    /// </summary>
    [LicenseProvider(typeof(Licensing.AppLicenseProvider))]
    public class DrawingSymbolInfo : SymbolInfo
    {
        private SolidBrush brushPen;
        private Pen edgesPen;

        /// <summary>
        /// The static constructor runs once per type, before first use; if Validate throws, the
        /// type cannot be used after that.
        /// </summary>
        static DrawingSymbolInfo()
        {
            LicenseManager.Validate(typeof(DrawingSymbolInfo));
        }

        public SolidBrush BrushPen
        {
            get { return brushPen; }
            set { brushPen = value; }
        }

        public Pen EdgesPen
        {
            get { return edgesPen; }
            set { edgesPen = value; }
        }

        public override LegendItem GetLegendItem(string label)
        {
            int size = 25;
            int offset = 2;
            // maxSize keeps a 2-pixel margin on the far edges as well: 25 - 2 = 23.
            int maxSize = size - offset;

            Bitmap image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(image);

            List<System.Drawing.Point> path = new List<System.Drawing.Point>();
            path.Add(new System.Drawing.Point(offset, offset));
            path.Add(new System.Drawing.Point(offset, maxSize));
            path.Add(new System.Drawing.Point(maxSize, maxSize));
            // The corners (2,2), (2,23), (23,23) and (16,2) form a quadrilateral whose slanted
            // right edge sets it apart from a plain square.
            path.Add(new System.Drawing.Point(maxSize - 7, offset));

            var  polygon = new GraphicsPath();
            polygon.AddPolygon(path.ToArray());

            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The fill comes first so that the outline drawn next stays on top of it.
            g.FillPath(BrushPen, polygon);
            g.DrawPolygon(EdgesPen, path.ToArray());

            // The LegendItem's height and width match the 25-by-25 bitmap.
            return new LegendItem
            {
                label = label,
                imageData = CydeTia.Imaging.ImageEncoder.ImageToBase64(image),
                contentType = CydeTiaConstant.ImagePngContentType,
                height = size,
                width = size
            };
        }
    }

    /// <summary>
    /// Line symbol: only EdgesPen is used, so it must be set before GetLegendItem is called.
    /// </summary>
    [LicenseProvider(typeof(Licensing.AppLicenseProvider))]
    public class LineSymbolInfo : SymbolInfo
    {
        private Pen edgesPen;

        static LineSymbolInfo()
        {
            LicenseManager.Validate(typeof(LineSymbolInfo));
        }

        public Pen EdgesPen
        {
            get { return edgesPen; }
            set { edgesPen = value; }
        }

        public override LegendItem GetLegendItem(string label)
        {
            int size = 25;
            int offset = 2;
            int maxSize = size - offset;

            Bitmap image = new Bitmap(size, size, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(image);

            List<System.Drawing.Point> path = new List<System.Drawing.Point>();
            path.Add(new System.Drawing.Point(offset, offset));
            // With just these two points, the outline is a vertical segment at x = 2, running from
            // y = 2 to y = 23.
            path.Add(new System.Drawing.Point(offset, maxSize));

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPolygon(EdgesPen, path.ToArray());

            return new LegendItem
            {
                label = label,
                imageData = CydeTia.Imaging.ImageEncoder.ImageToBase64(image),
                contentType = CydeTiaConstant.ImagePngContentType,
                height = size,
                width = size
            };
        }
    }
}
