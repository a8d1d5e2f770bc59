/*
 * Renders map images and holds XML-serializable model types for a map context. MapRenderer takes
 * request parameters in a string dictionary, paints a background onto a bitmap sized from its
 * settings window, derives extent, origin and per-pixel ratios from a bounding box parameter, then
 * hands a shared graphics wrapper and itself to each layer in Layers. AnchorPoint and
 * ChannelSelection pair their values with bool flags that the property setters raise, and
 * ChannelSelection's getters also create a missing channel on demand. BaseComparisonOps is an
 * abstract root that names its comparison subtypes for XML serialization, and ContactAddress is a
 * plain set of address strings. Every type here calls LicenseManager.Validate in its static
 * constructor, so an invalid license stops the type before its first use.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace MapRendering
{
	/// <summary>
	/// Turns a parameter dictionary into an image by way of RenderImage, keeping per-request view
	/// values in fields that layers can read back through the renderer they are given; those fields
	/// are overwritten on every call, so one instance should not render two requests at once.
	/// </summary>
	[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	internal class MapRenderer
	{
		/// <summary>
		/// Serialized as a LayerList element with one unqualified Layer child per entry; the order
		/// of the list is the order in which RenderImage calls each layer.
		/// </summary>
		[XmlArrayItemAttribute(ElementName = "Layer", Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArray(ElementName = "LayerList", Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal List<global::MapContextLayers.Layer2> Layers
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Lazily creates an empty list, so callers and the render loop never see null, and
				// the list created here is stored and reused by later calls.
				return this.layers = this.layers == null ? new List<global::MapContextLayers.Layer2>() : this.layers;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Null is accepted here; the next read replaces it with a fresh empty list rather
				// than returning null.
				this.layers = value;
			}
		}

		/// <summary>
		/// Ratio of the window's aspect ratio to the bounding box's aspect ratio, recomputed by
		/// each RenderImage call; 1 means the box fits the window without stretching.
		/// </summary>
		internal double Scale;

		/// <summary>
		/// Width of the requested bounding box in box units, set by RenderImage and read back
		/// through GetExtent.
		/// </summary>
		private double extent;

		/// <summary>
		/// Lower-left X of the last requested box, copied straight from the box so layers can
		/// offset coordinates from it.
		/// </summary>
		internal double minX;

		/// <summary>
		/// Lower-left Y of the last requested box, paired with minX as the origin of the view.
		/// </summary>
		internal double minY;

		/// <summary>
		/// Box units per horizontal pixel, extent divided by window width.
		/// </summary>
		private double unitsPerPixel;

		/// <summary>
		/// Units per pixel adjusted by Scale; RenderImage derives it from extent and width again
		/// rather than from unitsPerPixel, giving the same value.
		/// </summary>
		private double metersPerPixel;

		/// <summary>
		/// RenderImage does not set this field or the three that follow; they hold whatever a
		/// caller last stored through their setters, and zero before that.
		/// </summary>
		private double scaleFactor;

		private double scaleDenominator;

		internal int precision;

		private double resolution;

		private double screenDistance;

		/// <summary>
		/// Lazily created by GetSettings; its Window supplies the pixel size of every rendered
		/// image.
		/// </summary>
		private global::MapContextGeneral.GeneralInfo settings;

		private List<global::MapContextLayers.Layer2> layers;

		/// <summary>
		/// Plain accessor pair over extent; RenderImage writes it through SetExtent before
		/// computing the per-pixel values that read it back.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetExtent()
		{
			return this.extent;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetExtent(double value)
		{
			this.extent = value;
		}

		/// <summary>
		/// Plain accessor pair over unitsPerPixel, filled in by RenderImage after the extent is
		/// known.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetUnitsPerPixel()
		{
			return this.unitsPerPixel;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetUnitsPerPixel(double value)
		{
			this.unitsPerPixel = value;
		}

		/// <summary>
		/// Plain accessor pair over metersPerPixel, filled in by RenderImage as its last step
		/// before the layers run.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetMetersPerPixel()
		{
			return this.metersPerPixel;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetMetersPerPixel(double value)
		{
			this.metersPerPixel = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetScaleFactor()
		{
			return this.scaleFactor;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetScaleFactor(double value)
		{
			this.scaleFactor = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetScaleDenominator()
		{
			return this.scaleDenominator;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetScaleDenominator(double value)
		{
			this.scaleDenominator = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetResolution()
		{
			return this.resolution;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetResolution(double value)
		{
			this.resolution = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal double GetScreenDistance()
		{
			return this.screenDistance;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetScreenDistance(double value)
		{
			this.screenDistance = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal MapRenderer()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal global::System.Drawing.Image RenderImage(global::System.Collections.Specialized.StringDictionary parameters)
		{
			// The bitmap takes its pixel size from the settings window, so settings must be
			// assigned before rendering; the default settings from GetSettings carry whatever
			// Window a new GeneralInfo holds.
			var image = new global::System.Drawing.Bitmap(this.GetSettings().Window.Width,
				this.GetSettings().Window.Height);
			// One graphics wrapper over the bitmap is shared by the background fill and every
			// layer, so all drawing lands on the same image.
			global::GraphicsImplementation.IGraphics graphics = new global::GraphicsImplementation.GDIGraphics(global::System.Drawing.Graphics.FromImage(image));
			// A missing key yields null, and a case-insensitive compare of null with a string is
			// nonzero, so an absent parameter falls through to the colour branch rather than
			// giving a transparent background.
			if (string.Compare(parameters[global::Localization.StringResources.GetString2(11230)], global::Localization.StringResources.GetString2(9758),
				true) == 0) graphics.Clear(global::System.Drawing.Color.Transparent);
			else
			{
				// With no colour parameter the background is white; otherwise the value is parsed
				// as an HTML colour, such as a hex code or a named colour, and a value FromHtml
				// cannot parse makes it throw before any layer is drawn.
				if (parameters[global::Localization.StringResources.GetString2(11256)] == null)
					graphics.Clear(global::System.Drawing.Color.White);
				else graphics.Clear(global::System.Drawing.ColorTranslator.FromHtml(parameters[global::Localization.StringResources.GetString2(11256)]));
			}

			// The box is built from a single request parameter string together with the constant
			// 102100, and every view value below is derived from it.
			var box =
				new global::BoundingBoxModel.BoundingBox2(
					parameters[global::Localization.StringResources.GetString2(11274)],
					102100);
			// Extent must be set first because both per-pixel values below read it back through
			// GetExtent.
			this.SetExtent(box.GetWidth());
			// Origin of the view, kept in fields so each layer can reach it through the renderer
			// it is passed.
			this.minX = box.GetMinX();
			this.minY = box.GetMinY();
			// The cast keeps the window aspect in floating point; for example a 800 by 600 window
			// gives 1.3333, a box 2000 wide and 1000 high gives 2, and Scale becomes 0.6667. A box
			// with zero height makes the box aspect infinite and Scale zero, with no exception,
			// since this is double arithmetic.
			this.Scale = this.GetSettings().Window.Width / (double) this.GetSettings().Window.Height /
			                  (box.GetWidth() / box.GetHeight());
			// Continuing the example, an extent of 2000 over 800 pixels gives 2.5 units per pixel;
			// extent is a double, so the division is not truncated.
			this.SetUnitsPerPixel(this.GetExtent() / GetSettings().Window.Width);
			// Continuing the example, 2.5 units per pixel times a Scale of 0.6667 gives about
			// 1.6667.
			this.SetMetersPerPixel((this.GetExtent() / this.GetSettings().Window.Width) * this.Scale);
			// Every view value above is set before this loop, so each layer, called in list order
			// with the shared graphics and this renderer, sees the current request's values; an
			// empty list returns just the background.
			foreach (var layer in Layers) layer.Render(graphics, this);
			// The caller receives the bitmap itself and owns it from here on.
			return image;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal
			global::MapContextGeneral.GeneralInfo
				GetSettings()
		{
			// Same lazy pattern as Layers: a default GeneralInfo is created once and kept, so
			// repeated calls return the same object.
			return this.settings =
				this.settings == null ? new global::MapContextGeneral.GeneralInfo() : this.settings;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::System.Runtime.CompilerServices.SpecialName]
		internal void SetSettings(global::MapContextGeneral.GeneralInfo
			value)
		{
			// Null is accepted; the next GetSettings call then replaces it with a new default
			// instance.
			this.settings = value;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static MapRenderer()
		{
			// Runs once before the first use of MapRenderer; if Validate throws, the failure
			// surfaces as a TypeInitializationException and the type cannot be used for the rest
			// of the process.
			global::System.ComponentModel.LicenseManager.Validate(typeof(MapRenderer));
		}
	}
}
namespace SymbologyEncoding
{
	/// <summary>
	/// X and Y pair serialized as qualified AnchorPointX and AnchorPointY elements, each with a
	/// flag recording whether its property setter has run.
	/// </summary>
	[global::System.Serializable()]
	[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[global::System.Xml.Serialization.XmlType(TypeName = "AnchorPoint", Namespace = "http://www.opengis.net/se")]
	internal class AnchorPoint
	{
		/// <summary>
		/// Raised only by the AnchorPointX setter; it is excluded from XML and stays false until
		/// that setter runs.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool xSpecified;

		private double anchorPointX;

		/// <summary>
		/// Raised only by the AnchorPointY setter, in the same way as xSpecified.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ySpecified;

		private double anchorPointY;

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal AnchorPoint()
		{
		}

		/// <summary>
		/// Writes the backing fields directly, so xSpecified and ySpecified stay false even though
		/// both values are given; use the properties when the flags must be raised.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal AnchorPoint(double x, double y)
		{
			this.anchorPointX = x;
			this.anchorPointY = y;
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "AnchorPointX", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal double AnchorPointX
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.anchorPointX; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Storing the value and raising the flag always go together here, including when
				// the value is zero.
				this.anchorPointX = value;
				this.xSpecified = true;
			}
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "AnchorPointY", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal double AnchorPointY
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.anchorPointY; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Same rule as AnchorPointX: any assignment, even of the current value, raises
				// ySpecified.
				this.anchorPointY = value;
				this.ySpecified = true;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static AnchorPoint()
		{
			global::System.ComponentModel.LicenseManager.Validate(typeof(AnchorPoint));
		}
	}
}
namespace FilterOperators
{
	/// <summary>
	/// Abstract root for comparison filters; the XmlInclude list lets XmlSerializer recognize each
	/// named subtype where a BaseComparisonOps reference is serialized or read, so a new subtype
	/// needs its own entry here.
	/// </summary>
	[global::System.Serializable()]
	[global::System.Xml.Serialization.XmlType(TypeName = "BaseComparisonOps", Namespace = "http://www.opengis.net/ogc")]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Ogc.Filters.Null.PropertyIsNullFilter))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Ogc.Filters.Like.PropertyIsLikeFilter))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.Between.PropertyIsBetween))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.LessOrEqual.PropertyIsLessThanOrEqualTo))]
	[global::System.Runtime.Serialization.DataContractAttribute()]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.GreaterOrEqual.PropertyIsGreaterThanOrEqualTo))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.Less.PropertyIsLessThan))]
	[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Ogc.Filters.NotEqual.PropertyIsNotEqualToFilter))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.Equality.PropertyIsEqualTo))]
	[global::System.Xml.Serialization.XmlIncludeAttribute(typeof(global::Filters.Greater.PropertyIsGreaterThan))]
	internal abstract class BaseComparisonOps
	{
		/// <summary>
		/// Protected, so only subclasses can construct it.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected BaseComparisonOps()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static BaseComparisonOps()
		{
			global::System.ComponentModel.LicenseManager.Validate(typeof(BaseComparisonOps));
		}
	}
}
namespace ChannelSelectionModel
{
	/// <summary>
	/// Red, green, blue and gray channel selections, each backed by a field and a Specified flag
	/// that is raised by any set and by the first read of an unset channel.
	/// </summary>
	[global::System.Serializable()]
	[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[global::System.Xml.Serialization.XmlType(TypeName = "ChannelSelection", Namespace = "http://www.opengis.net/se")]
	internal class ChannelSelection
	{
		/// <summary>
		/// Excluded from XML; the RedChannel property keeps it in step with whether a channel has
		/// been set or created.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool RedChannelSpecified;

		private global::ChannelSelection.SelectedChannel redChannel;

		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool GreenChannelSpecified;

		private global::ChannelSelection.SelectedChannel greenChannel;

		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool BlueChannelSpecified;

		private global::ChannelSelection.SelectedChannel blueChannel;

		[global::System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool GrayChannelSpecified;

		private global::ChannelSelection.SelectedChannel grayChannel;

		[global::System.Xml.Serialization.XmlElementAttribute(Type = typeof(global::ChannelSelection.SelectedChannel),
			ElementName = "RedChannel", IsNullable = false, Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal global::ChannelSelection.SelectedChannel RedChannel
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Reading an unset channel creates an empty one and marks it specified, so a plain
				// read changes state; check RedChannelSpecified first to test for presence without
				// creating a channel.
				if (redChannel == null)
				{
					redChannel = new global::ChannelSelection.SelectedChannel();
					RedChannelSpecified = true;
				}

				return redChannel;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Assigning null still raises the flag, and the next read then replaces the null
				// with a fresh empty channel.
				redChannel = value;
				RedChannelSpecified = true;
			}
		}

		[global::System.Xml.Serialization.XmlElementAttribute(Type = typeof(global::ChannelSelection.SelectedChannel),
			ElementName = "GreenChannel", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal global::ChannelSelection.SelectedChannel GreenChannel
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Same create-on-read rule as RedChannel: the first read of an unset green channel
				// adds an empty one and raises GreenChannelSpecified.
				if (greenChannel == null)
				{
					greenChannel = new global::ChannelSelection.SelectedChannel();
					GreenChannelSpecified = true;
				}

				return greenChannel;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// As with RedChannel, any assignment, null included, raises GreenChannelSpecified.
				greenChannel = value;
				GreenChannelSpecified = true;
			}
		}

		[global::System.Xml.Serialization.XmlElementAttribute(Type = typeof(global::ChannelSelection.SelectedChannel),
			ElementName = "BlueChannel", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal global::ChannelSelection.SelectedChannel BlueChannel
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Same create-on-read rule as RedChannel, applied to the blue channel and
				// BlueChannelSpecified.
				if (blueChannel == null)
				{
					blueChannel = new global::ChannelSelection.SelectedChannel();
					BlueChannelSpecified = true;
				}

				return blueChannel;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Any assignment, null included, raises BlueChannelSpecified.
				blueChannel = value;
				BlueChannelSpecified = true;
			}
		}

		[global::System.Xml.Serialization.XmlElementAttribute(Type = typeof(global::ChannelSelection.SelectedChannel),
			ElementName = "GrayChannel", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Qualified,
			Namespace = "http://www.opengis.net/se")]
		internal global::ChannelSelection.SelectedChannel GrayChannel
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Same create-on-read rule as RedChannel, applied to the gray channel and
				// GrayChannelSpecified.
				if (grayChannel == null)
				{
					grayChannel = new global::ChannelSelection.SelectedChannel();
					GrayChannelSpecified = true;
				}

				return grayChannel;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Any assignment, null included, raises GrayChannelSpecified.
				grayChannel = value;
				GrayChannelSpecified = true;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ChannelSelection()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ChannelSelection()
		{
			global::System.ComponentModel.LicenseManager.Validate(typeof(ChannelSelection));
		}
	}
}
namespace AddressModel
{
	/// <summary>
	/// Six string fields of a postal contact address, each serialized as its own unqualified
	/// element with no extra logic in the accessors.
	/// </summary>
	[global::System.Serializable()]
	[global::System.Xml.Serialization.XmlType(TypeName = "ContactAddress", Namespace = "http://tempuri.org/mapcontext")]
	[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	internal class ContactAddress
	{
		private string addressType;

		private string address;

		private string city;

		private string stateOrProvince;

		private string postCode;

		private string country;

		/// <summary>
		/// Each property is a direct pass-through to its field; null values are stored as given,
		/// with no validation or trimming in this class.
		/// </summary>
		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "AddressType", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string AddressType
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.addressType; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.addressType = value; }
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "Address", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Address
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.address; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.address = value; }
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "City", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string",
			Namespace = "http://tempuri.org/mapcontext")]
		internal string City
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.city; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.city = value; }
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "StateOrProvince", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string StateOrProvince
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.stateOrProvince; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.stateOrProvince = value; }
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "PostCode", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string PostCode
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.postCode; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.postCode = value; }
		}

		[global::System.Xml.Serialization.XmlElementAttribute(ElementName = "Country", IsNullable = false,
			Form = global::System.Xml.Schema.XmlSchemaForm.Unqualified,
			DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Country
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return this.country; }
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set { this.country = value; }
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ContactAddress()
		{
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ContactAddress()
		{
			// As with the other types here, a failed license check stops ContactAddress at type
			// initialization, before any instance is created.
			global::System.ComponentModel.LicenseManager.Validate(typeof(ContactAddress));
		}
	}
}
