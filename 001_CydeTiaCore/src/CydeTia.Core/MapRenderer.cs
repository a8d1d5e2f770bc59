/*
 * Renders a map to a bitmap. RenderImage reads request parameters for the background and the
 * bounding box, derives scaling values from the box and the render context's window size, and
 * stores them on the renderer. It then has each layer draw itself, passing the renderer in. The
 * render context and the layer list are created lazily, so both exist even if never set.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using MapContext;
using CydeTia;

namespace GeometryCore
{
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	class MapRenderer
	{
        internal int Brightness;

		internal double OriginX;

		internal double OriginY;

		internal double MapScale;

		double easting;

		internal double GetEasting()
		{
			return easting;
		}

		internal void SetEasting(double value)
		{
			easting = value;
		}

		double northing;

		internal double GetNorthing()
		{
			return northing;
		}

		internal void SetNorthing(double value)
		{
			northing = value;
		}

		double resolution;

		internal double GetResolution()
		{
			return resolution;
		}

		internal void SetResolution(double value)
		{
			resolution = value;
		}

		double scaleFactor;

		internal double GetScaleFactor()
		{
			return scaleFactor;
		}

		internal void SetScaleFactor(double value)
		{
			scaleFactor = value;
		}

		double pixelSize;

		internal double GetPixelSize()
		{
			return pixelSize;
		}

		internal void SetPixelSize(double value)
		{
			pixelSize = value;
		}

		double rotation;

		internal double GetRotation()
		{
			return rotation;
		}

		internal void SetRotation(double value)
		{
			rotation = value;
		}

		double zoom;

		internal double GetZoom()
		{
			return zoom;
		}

		internal void SetZoom(double value)
		{
			zoom = value;
		}

		internal Image RenderImage(StringDictionary parameters)
		{
			// The render context's window size sets the bitmap size, and the Bitmap constructor
			// throws if either dimension is zero.
			Bitmap bitmap = new Bitmap(GetRenderContext().Window.Width, GetRenderContext().Window.Height);
			System.Drawing.Graphics graphics = Graphics.FromImage(bitmap);
			// Picks the background: a case-insensitive match of one parameter against a fixed
			// string clears to transparent, otherwise an HTML color parameter is used if present,
			// otherwise white.
			if (string.Compare(parameters[Localization.StringTable.GetString(7170)], Localization.StringTable.GetString(7196), true) == 0)
			{
				graphics.Clear(Color.Transparent);
			}
			else if (parameters[Localization.StringTable.GetString(7208)] != null)
			{
				graphics.Clear(ColorTranslator.FromHtml(parameters[Localization.StringTable.GetString(7208)]));
			}
			else
			{
				graphics.Clear(Color.White);
			}
			// The box is parsed from a request parameter with GlobalConstant.wkid_102100, and its
			// width, height and origin drive every value computed below.
			GmlGeometry.BBoxTransform bounds = new GmlGeometry.BBoxTransform(parameters[Localization.StringTable.GetString(7226)], GlobalConstant.wkid_102100);
			SetEasting(bounds.GetWidth());
			OriginX = bounds.GetOriginX();
			OriginY = bounds.GetOriginY();
			// Divides the window's aspect ratio by the box's: an 800x400 window over a box 2000
			// wide and 1000 high gives 2 / 2 = 1.
			MapScale = (double)GetRenderContext().Window.Width / (double)GetRenderContext().Window.Height / (bounds.GetWidth() / bounds.GetHeight());
			// Box width per window pixel, for example 2000 / 800 = 2.5; the next line multiplies
			// it by MapScale, which also gives 2.5 in that example.
			SetNorthing(GetEasting() / GetRenderContext().Window.Width);
			SetResolution(GetEasting() / GetRenderContext().Window.Width * MapScale);
			// Layers draw in list order onto the same Graphics, so later layers paint over earlier
			// ones, and each layer reads the values set above from this renderer.
			foreach (MapLayer layer in Layers)
			{
				layer.Render(graphics, this);
			}
			return bitmap;
		}

        MapContextGeneral.MapGeneral renderContext;

		internal MapContextGeneral.MapGeneral GetRenderContext()
		{
			return renderContext = renderContext == null ? new MapContextGeneral.MapGeneral() : renderContext;
		}

		internal void SetRenderContext(MapContextGeneral.MapGeneral value)
		{
			renderContext = value;
		}

		List<MapLayer> layers;

		[System.Xml.Serialization.XmlArray(ElementName = "LayerList", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItem(ElementName = "Layer", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal List<MapLayer> Layers
		{
			get
			{
				// Assigning null is allowed, and the next read replaces it with an empty list.
				return layers = layers == null ? new List<MapLayer>() : layers;
			}
			set
			{
				layers = value;
			}
		}

        static MapRenderer()
        {
            LicenseManager.Validate(typeof(MapRenderer));
        }
	}
}
