/*
 * Renders a point marker of the chosen style and size into a bitmap that is built once, cached,
 * and then served as the legend icon. Filled shapes use BrushPen for the fill and EdgesPen for the
 * outline, while the cross and X styles are drawn with the pen only.
 */
namespace CydeTia.Models
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using CydeTia.Enums;
	using CydeTia.Imaging;
	using ShapeDrawing;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class SimpleMarkerSymbolInfo : SymbolInfo, IPointSymbol
	{
		private float _Size;
		private SimpleMarkerSymbolStyle _SimpleMarkerSymbolStyle;
		private SolidBrush _BrushPen;
		private Pen _EdgesPen;

		static SimpleMarkerSymbolInfo()
		{
			LicenseManager.Validate(typeof(SimpleMarkerSymbolInfo));
		}

		public float Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				this._Size = value;
			}
		}
		public SimpleMarkerSymbolStyle SimpleMarkeSymbolStyle
		{
			get
			{
				return this._SimpleMarkerSymbolStyle;
			}
			set
			{
				this._SimpleMarkerSymbolStyle = value;
			}
		}

		public SolidBrush BrushPen
		{
			get
			{
				return this._BrushPen;
			}
			set
			{
				this._BrushPen = value;
			}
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

		/// <summary>
		/// Holds the rendered marker once it is built and is reused after that, so later changes to
		/// Size, style, brush or pen do not show in the image.
		/// </summary>
		Image _image;
		public Image GetImage()
		{
			if (this._image == null)
			{
				// Convert.ToInt32 rounds the float to the nearest integer and sends halves to the
				// even neighbour, so a Size of 10.5 gives 10.
				int width = Convert.ToInt32(this.Size);
				int height = width;
				if (this.SimpleMarkeSymbolStyle == SimpleMarkerSymbolStyle.esriSMSTriangle)
				{
					// A triangle gets the height of an equilateral triangle, sqrt(s² − (s/2)²): a
					// Size of 20 gives sqrt(400 − 100) ≈ 17.32, which rounds to 17.
					height = Convert.ToInt32(Math.Sqrt(Math.Pow(this.Size, 2) - Math.Pow(.5 * this.Size, 2)));
				}
				this._image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
				var g = Graphics.FromImage(this._image);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				// A style not listed here leaves the new bitmap fully transparent.
				switch (this.SimpleMarkeSymbolStyle)
				{
					case SimpleMarkerSymbolStyle.esriSMSCircle:
						g.FillEllipse(this.BrushPen, 0, 0, this.Size, this.Size);
						g.DrawEllipse(this.EdgesPen, 0, 0, this.Size, this.Size);
						break;
					case SimpleMarkerSymbolStyle.esriSMSCross:
						g.DrawCross(this.EdgesPen, this.Size);
						break;
					case SimpleMarkerSymbolStyle.esriSMSDiamond:
						g.FillDiamond(this.BrushPen, this.Size);
						g.DrawDiamond(this.EdgesPen, this.Size);
						break;
					case SimpleMarkerSymbolStyle.esriSMSSquare:
						g.FillRectangle(this.BrushPen, 0, 0, this.Size, this.Size);
						g.DrawRectangle(this.EdgesPen, 0, 0, this.Size, this.Size);
						break;
					case SimpleMarkerSymbolStyle.esriSMSTriangle:
						g.FillTriangle(this.BrushPen, this.Size);
						g.DrawTriangle(this.EdgesPen, this.Size);
						break;
					case SimpleMarkerSymbolStyle.esriSMSX:
						g.DrawDiagonalCross(this.EdgesPen, this.Size);
						break;
				}
			}
			return this._image;
		}

		public override LegendItem GetLegendItem(string label)
		{
			// The reported height and width are the rounded Size, not measurements taken from the
			// cached bitmap.
			int size = Convert.ToInt32(this.Size);
			return new LegendItem()
			{
				label = label,
				imageData = ImageEncoder.ImageToBase64(this.GetImage()),
				contentType = "image/png",
				height = size,
				width = size
			};
		}
	}
}
