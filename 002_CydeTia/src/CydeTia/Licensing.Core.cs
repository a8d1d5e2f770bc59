/*
 * Defines data holders for styling and filter descriptions that map onto the Symbology Encoding
 * and OGC filter XML namespaces, plus a decimal amount tied to an owner. Each type's static
 * constructor calls LicenseManager.Validate, so the first use of a type checks the license through
 * the provider named in its LicenseProvider attribute before any instance exists. Properties store
 * and return their backing fields. Many setters also raise a matching Specified flag, so callers
 * can tell an assigned value from a default. Style objects nest: an outline holds line or polygon
 * symbolizers, and a label placement holds a point or line placement.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace Licensing.Core
{
	/// <summary>
	/// Pairs a decimal amount with the Fills.Fill it belongs to, read and written only through
	/// these get and set methods. Until the setters run, the amount is 0 and the owner is null.
	/// </summary>
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class LicensedAmount
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal decimal GetAmount()
		{
			return this.amount;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetAmount(decimal a)
		{
			this.amount = a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal Fills.Fill GetOwner()
		{
			return this.owner;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		internal void SetOwner(Fills.Fill a)
		{
			this.owner = a;
		}

		/// <summary>
		/// Runs once, before the first instance is created or any static member is used. If
		/// Validate throws a LicenseException, the runtime wraps it in a
		/// TypeInitializationException, and the type stays unusable for the rest of the application
		/// domain.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static LicensedAmount()
		{
			LicenseManager.Validate(typeof(LicensedAmount));
		}

		private decimal amount;

		private Fills.Fill owner;

	}
}
namespace Styling.Symbolizers
{
	/// <summary>
	/// Wraps an outline drawn either as a line symbolizer or as a polygon symbolizer. Both may be
	/// set at once, because nothing here makes them exclusive.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "ImageOutline", Namespace = "http://www.opengis.net/se")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class ImageOutline
	{
		[XmlElement(Type = typeof(Styling.Lines.LineSymbolizer), ElementName = "LineSymbolizer", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Styling.Lines.LineSymbolizer LineSymbolizerElement
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.lineSymbolizer;
			}
			// The flag is raised even when null is assigned, so setting null still marks the
			// element as specified.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.lineSymbolizer = value;
				this.LineSymbolizerSpecified = true;
			}
		}

		[XmlElement(Type = typeof(Styling.Polygons.PolygonSymbolizer), ElementName = "PolygonSymbolizer", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Styling.Polygons.PolygonSymbolizer PolygonSymbolizerElement
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.polygonSymbolizer;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.polygonSymbolizer = value;
				this.PolygonSymbolizerSpecified = true;
			}
		}

		/// <summary>
		/// Only the LineSymbolizerElement setter raises this flag, and the class never clears it,
		/// so a caller that wants the element treated as absent must reset it.
		/// </summary>
		[XmlIgnore]
		internal bool LineSymbolizerSpecified;

		/// <summary>
		/// Performs the same one-time license check described for LicensedAmount; a failure here
		/// blocks every later use of ImageOutline.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static ImageOutline()
		{
			LicenseManager.Validate(typeof(ImageOutline));
		}

		private Styling.Lines.LineSymbolizer lineSymbolizer;

		[XmlIgnore]
		internal bool PolygonSymbolizerSpecified;

		private Styling.Polygons.PolygonSymbolizer polygonSymbolizer;
	}
}
namespace Styling.Content
{
	[Serializable]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "InlineContent", Namespace = "http://www.opengis.net/se")]
	internal class InlineContent
	{
		/// <summary>
		/// Written as the encoding attribute of the element rather than as a child element.
		/// </summary>
		[XmlAttribute(AttributeName = "encoding")]
		internal ContentEncodings.TextEncoding Encoding
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.encoding;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.encoding = value;
			}
		}

		/// <summary>
		/// Holds an arbitrary child XML element as a DOM node, so the inline payload is kept as raw
		/// XML instead of being mapped to a typed object.
		/// </summary>
		[XmlAnyElement]
		internal XmlElement Content
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.content;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.content = value;
			}
		}

		private ContentEncodings.TextEncoding encoding;

		private XmlElement content;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static InlineContent()
		{
			LicenseManager.Validate(typeof(InlineContent));
		}
	}
}
namespace Styling.Labels
{
	/// <summary>
	/// Chooses where a label sits, either at a point placement or along a line placement, and each
	/// choice has its own Specified flag.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "LabelPlacement", Namespace = "http://www.opengis.net/se")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class LabelPlacement
	{
		[XmlElement(Type = typeof(Styling.PointPlacements.PointPlacement), ElementName = "PointPlacement", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Styling.PointPlacements.PointPlacement PointPlacementElement
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.pointPlacement;
			}
			// As in ImageOutline, assigning any value, including null, raises
			// PointPlacementSpecified.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.pointPlacement = value;
				this.PointPlacementSpecified = true;
			}
		}

		[XmlElement(Type = typeof(Styling.Placements.LinePlacement), ElementName = "LinePlacement", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Styling.Placements.LinePlacement LinePlacementElement
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.linePlacement;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.linePlacement = value;
				this.LinePlacementSpecified = true;
			}
		}

		private Styling.PointPlacements.PointPlacement pointPlacement;

		[XmlIgnore]
		internal bool PointPlacementSpecified;

		private Styling.Placements.LinePlacement linePlacement;

		[XmlIgnore]
		internal bool LinePlacementSpecified;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static LabelPlacement()
		{
			LicenseManager.Validate(typeof(LabelPlacement));
		}
	}
}
namespace Styling.Placements
{
	[Serializable]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "LinePlacement", Namespace = "http://www.opengis.net/se")]
	internal class LinePlacement
	{
		/// <summary>
		/// The double members of LinePlacement (PerpendicularOffset, InitialGap, Gap) each raise a
		/// Specified flag when set, because 0.0 is also a meaningful offset or gap and cannot mark
		/// absence.
		/// </summary>
		[XmlElement(ElementName = "PerpendicularOffset", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double PerpendicularOffset
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.perpendicularOffset;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.perpendicularOffset = value;
				this.PerpendicularOffsetSpecified = true;
			}
		}

		/// <summary>
		/// This is an int with the xs:int data type and no Specified flag, so nothing records
		/// whether it was assigned, and an unset value reads as 0. IsAligned and GeneralizeLine
		/// follow the same pattern.
		/// </summary>
		[XmlElement(ElementName = "IsRepeated", DataType = "int", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal int IsRepeated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isRepeated;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isRepeated = value;
			}
		}

		[XmlElement(ElementName = "InitialGap", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double InitialGap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.initialGap;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.initialGap = value;
				this.InitialGapSpecified = true;
			}
		}

		[XmlElement(ElementName = "Gap", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Gap
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.gap;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.gap = value;
				this.GapSpecified = true;
			}
		}

		[XmlElement(ElementName = "IsAligned", DataType = "int", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal int IsAligned
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.isAligned;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.isAligned = value;
			}
		}

		[XmlElement(ElementName = "GeneralizeLine", DataType = "int", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal int GeneralizeLine
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.generalizeLine;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.generalizeLine = value;
			}
		}

		/// <summary>
		/// Starts false and becomes true on the first PerpendicularOffset assignment. For example,
		/// setting the offset to 0.0 still turns the flag on.
		/// </summary>
		[XmlIgnore]
		internal bool PerpendicularOffsetSpecified;

		private double perpendicularOffset;

		private int isRepeated;

		[XmlIgnore]
		internal bool InitialGapSpecified;

		private double initialGap;

		[XmlIgnore]
		internal bool GapSpecified;

		private double gap;

		private int isAligned;

		private int generalizeLine;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static LinePlacement()
		{
			LicenseManager.Validate(typeof(LinePlacement));
		}
	}
}
namespace Styling.Lines
{
	[Serializable]
	[XmlType(TypeName = "LineSymbolizer", Namespace = "http://www.opengis.net/se")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class LineSymbolizer : OpenGis.Se.Symbolizers.BaseSymbolizer
	{
		/// <summary>
		/// The Stroke, Geometry and PerpendicularOffsetRaw members of LineSymbolizer each have a
		/// Specified flag, and two of them are created lazily on read.
		/// </summary>
		[XmlElement(Type = typeof(OpenGis.Se.Strokes.Stroke), ElementName = "Stroke", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal OpenGis.Se.Strokes.Stroke Stroke
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Reading Stroke on a fresh instance creates an empty Stroke and sets
				// StrokeSpecified, so a plain read turns the element on. To test whether a stroke
				// is present without this side effect, check StrokeSpecified first.
				if (this.stroke == null)
				{
					this.stroke = new OpenGis.Se.Strokes.Stroke();
					this.StrokeSpecified = true;
				}
				return this.stroke;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.stroke = value;
				this.StrokeSpecified = true;
			}
		}

		[XmlElement(Type = typeof(OgcGeometry.GeometryFilter), ElementName = "Geometry", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal OgcGeometry.GeometryFilter Geometry
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Works like the lazy Stroke getter: the first read allocates an empty
				// GeometryFilter and marks Geometry as specified.
				if (this.geometry == null)
				{
					this.geometry = new OgcGeometry.GeometryFilter();
					this.GeometrySpecified = true;
				}
				return this.geometry;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.geometry = value;
				this.GeometrySpecified = true;
			}
		}

		/// <summary>
		/// Unlike Stroke and Geometry, this getter has no side effect. It returns 0.0 until a value
		/// is assigned, and only the setter raises PerpendicularOffsetSpecified.
		/// </summary>
		[XmlElement(ElementName = "PerpendicularOffset", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double PerpendicularOffsetRaw
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.perpendicularOffset;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.perpendicularOffset = value;
				this.PerpendicularOffsetSpecified = true;
			}
		}

		[XmlIgnore]
		internal bool StrokeSpecified;

		private OpenGis.Se.Strokes.Stroke stroke;

		[XmlIgnore]
		internal bool GeometrySpecified;

		private OgcGeometry.GeometryFilter geometry;

		[XmlIgnore]
		internal bool PerpendicularOffsetSpecified;

		private double perpendicularOffset;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static LineSymbolizer()
		{
			LicenseManager.Validate(typeof(LineSymbolizer));
		}
	}
}
namespace Filtering.Expressions
{
	/// <summary>
	/// Carries a literal value as plain text. It is marked for both XML and data-contract
	/// serialization, so the same Value member feeds either serializer.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "Literal", Namespace = "http://www.opengis.net/ogc")]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class Literal
	{
		/// <summary>
		/// XmlText makes the string the text content of the Literal element instead of a child
		/// element.
		/// </summary>
		[XmlText]
		[DataMember]
		internal string Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.value = value;
			}
		}

		private string value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Literal()
		{
			LicenseManager.Validate(typeof(Literal));
		}
	}
}
namespace Styling.Items
{
	[Serializable]
	[XmlType(TypeName = "MapItem", Namespace = "http://www.opengis.net/se")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class MapItem
	{
		/// <summary>
		/// A parameterless constructor is needed by serializers that create the object first and
		/// fill its properties afterwards. It leaves Data at 0 and Value null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal MapItem()
		{
		}

		/// <summary>
		/// Sets both fields directly. For example, new MapItem(2.5, "b") yields Data 2.5 and Value
		/// "b".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal MapItem(double data, string value)
		{
			this.data = data;
			this.value = value;
		}

		[XmlElement(ElementName = "Data", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.data;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.data = value;
			}
		}

		/// <summary>
		/// Exposed as a child Value element through this property, while the backing field itself
		/// is excluded from serialization.
		/// </summary>
		[XmlElement(ElementName = "Value", IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal string Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.value = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static MapItem()
		{
			LicenseManager.Validate(typeof(MapItem));
		}

		[XmlIgnore]
		private string value;

		private double data;
	}
}
