/*
 * Models an SE RasterSymbolizer as a property bag of eight optional rendering settings for XML
 * serialization: geometry, opacity, channel selection, overlap behaviour, colour map, contrast
 * enhancement, shaded relief and image outline. Each setting has a matching Specified flag. Every
 * setter raises its flag. The getters for the five reference-typed settings other than
 * OverlapBehaviour also create an empty object on first read and raise the flag. Opacity and
 * OverlapBehaviour are value-typed, so their getters return defaults without touching the flags.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SeRasterSymbolizers
{
	[Serializable()]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "RasterSymbolizer", Namespace = "http://www.opengis.net/se")]
	internal class RasterSymbolizer : SymbolizerModel.BaseSymbolizer
	{
	
		/// <summary>
		/// These flags only move from false to true, through a setter or a lazy getter. Code that
		/// inspects them must read them before touching the matching property, or the read itself
		/// will flip them.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ChannelSelectionSpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ColorMapSpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ContrastEnhancementSpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool GeometrySpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ImageOutlineSpecified;
		
		private ChannelSelections.ChannelSelection channelSelection;
		
		private System.Drawing.Imaging.ColorMap colorMap;
		
		private Se.ContrastEnhancement.ContrastEnhancement2 contrastEnhancement;
		
		private OgcGeometry.OgcGeometryFilter geometry;
		
		private StyleOutlines.ImageOutline imageOutline;
		
		/// <summary>
		/// Defaults to 0 until set, so only OpacitySpecified tells an unset opacity apart from an
		/// explicit 0.
		/// </summary>
		private double opacity;
		
		private OverlapBehaviors.OverlapBehavior overlapBehaviour;
		
		private ShadedReliefStyles.ShadedRelief shadedRelief;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool OpacitySpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool OverlapBehaviourSpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool ShadedReliefSpecified;

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(OgcGeometry.OgcGeometryFilter), ElementName="Geometry", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal OgcGeometry.OgcGeometryFilter Geometry
		{
			get
			{
				// Same lazy pattern as the other object-valued settings: a null field is replaced
				// by a new empty instance and flagged as specified, so this getter never returns
				// null.
				if ((this.geometry == null))
				{
					this.geometry = new OgcGeometry.OgcGeometryFilter();
					this.GeometrySpecified = true;
				}
				return this.geometry;
			}
			set
			{
				this.geometry = value;
				this.GeometrySpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="Opacity", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal double Opacity
		{
			get
			{
				return this.opacity;
			}
			// Opacity has no range check. A value such as 1.5 or -1 is stored as given and still
			// raises OpacitySpecified.
			set
			{
				this.opacity = value;
				this.OpacitySpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(ChannelSelections.ChannelSelection), ElementName="ChannelSelection", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal ChannelSelections.ChannelSelection ChannelSelection
		{
			get
			{
				if ((this.channelSelection == null))
				{
					this.channelSelection = new ChannelSelections.ChannelSelection();
					this.ChannelSelectionSpecified = true;
				}
				return this.channelSelection;
			}
			set
			{
				this.channelSelection = value;
				this.ChannelSelectionSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="OverlapBehaviour", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal OverlapBehaviors.OverlapBehavior OverlapBehaviour
		{
			get
			{
				// Unlike the object-valued getters, this returns the field as is. An untouched
				// symbolizer yields the enum's default value while OverlapBehaviourSpecified stays
				// false.
				return this.overlapBehaviour;
			}
			set
			{
				this.overlapBehaviour = value;
				this.OverlapBehaviourSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="ColorMap", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal System.Drawing.Imaging.ColorMap ColorMap
		{
			get
			{
				// Merely reading ColorMap on a fresh symbolizer yields an empty map and marks
				// ColorMapSpecified true.
				if ((this.colorMap == null))
				{
					this.colorMap = new System.Drawing.Imaging.ColorMap();
					this.ColorMapSpecified = true;
				}
				return this.colorMap;
			}
			set
			{
				this.colorMap = value;
				this.ColorMapSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="ContrastEnhancement", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal Se.ContrastEnhancement.ContrastEnhancement2 ContrastEnhancement
		{
			get
			{
				if ((this.contrastEnhancement == null))
				{
					this.contrastEnhancement = new Se.ContrastEnhancement.ContrastEnhancement2();
					this.ContrastEnhancementSpecified = true;
				}
				return this.contrastEnhancement;
			}
			set
			{
				this.contrastEnhancement = value;
				this.ContrastEnhancementSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="ShadedRelief", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal ShadedReliefStyles.ShadedRelief ShadedRelief
		{
			get
			{
				if ((this.shadedRelief == null))
				{
					this.shadedRelief = new ShadedReliefStyles.ShadedRelief();
					this.ShadedReliefSpecified = true;
				}
				return this.shadedRelief;
			}
			set
			{
				this.shadedRelief = value;
				this.ShadedReliefSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="ImageOutline", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal StyleOutlines.ImageOutline ImageOutline
		{
			get
			{
				if ((this.imageOutline == null))
				{
					this.imageOutline = new StyleOutlines.ImageOutline();
					this.ImageOutlineSpecified = true;
				}
				return this.imageOutline;
			}
			set
			{
				this.imageOutline = value;
				this.ImageOutlineSpecified = true;
			}
		}

		static RasterSymbolizer()
		{
			// Validation runs in the static constructor, so a missing license stops the very first
			// construction or static access of RasterSymbolizer.
			LicenseManager.Validate(typeof(RasterSymbolizer));
		}
    }
}
