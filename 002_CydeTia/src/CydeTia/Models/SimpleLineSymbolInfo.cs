/*
 * Draws a line symbol as a 25-pixel legend icon using only EdgesPen.
 */
namespace CydeTia.Models
{

	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using CydeTia.Imaging;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class SimpleLineSymbolInfo : SymbolInfo
	{
		private Pen _EdgesPen;

		static SimpleLineSymbolInfo()
		{
			LicenseManager.Validate(typeof(SimpleLineSymbolInfo));
		}

		public Pen EdgesPen
		{
			get
			{
				return this._EdgesPen;
			}
			set
			{
				this._EdgesPen = value;
			}
		}

		public override LegendItem GetLegendItem(string label)
		{
			int size = 25;
			int offset = 2;
			int offset2 = size - offset;
			Bitmap bmp = new Bitmap(size, size, PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(bmp);
			List<System.Drawing.Point> polygon = new List<System.Drawing.Point>();
			// With only two points, the polygon collapses to one vertical stroke from (2, 2) to
			// (2, 23) near the icon's left edge.
			polygon.Add(new System.Drawing.Point(offset, offset));
			polygon.Add(new System.Drawing.Point(offset, offset2));
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawPolygon(this.EdgesPen, polygon.ToArray());
			// Height and width give the full 25-pixel canvas, not the extent of the stroke.
			return new LegendItem()
			{
				label = label,
				imageData = ImageEncoder.ImageToBase64(bmp),
				contentType = "image/png",
				height = size,
				width = size
			};
		}
	}
}
