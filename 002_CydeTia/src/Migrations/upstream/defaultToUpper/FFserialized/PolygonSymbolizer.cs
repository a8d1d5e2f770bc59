/*
 * Describes a polygon styling rule as an XML-serializable object with four optional child elements
 * and a numeric offset. Each child pairs a private backing field with an internal property and an
 * XmlIgnore'd flag that records whether a value was given. Geometry, Fill, Stroke and Displacement
 * create an empty instance on first read, so merely reading one also sets its flag. The numeric
 * offset is never created lazily and is flagged only by its setter. A static constructor validates
 * the type's license before the type can be used.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Styling.Polygons
{
	/// <summary>
	/// PolygonSymbolizer 
	/// </summary>
	[Serializable]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PolygonSymbolizer", Namespace = "http://www.opengis.net/se")]
	class PolygonSymbolizer : OpenGis.Se.Symbolizers.BaseSymbolizer
	{
		#region Element Geometry
		/// <summary>
		/// Both accessors of Geometry set this flag. XmlIgnore keeps the flag itself out of the
		/// XML.
		/// </summary>
		[XmlIgnore]
		internal bool GeometrySpecified { get; set; }
		private OgcGeometry.GeometryFilter geometry;
		[XmlElement(Type = typeof(OgcGeometry.GeometryFilter), ElementName = "Geometry", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal OgcGeometry.GeometryFilter Geometry
		{
			get
			{
				// Reading an unset Geometry creates an empty filter and marks it specified, so a
				// read meant only as a check still changes state.
				if (this.geometry == null)
				{
					this.geometry = new OgcGeometry.GeometryFilter();
					this.GeometrySpecified = true;
				}
				return this.geometry;
			}

			set 
			{
				// Assigning null clears the field but still sets the flag; the next read then
				// replaces the null with a new empty filter.
				this.geometry = value;
				this.GeometrySpecified = true;
			}
		}
		#endregion
		#region Element Fill
		[XmlIgnore]
		internal bool FillSpecified { get; set; }
		private Fills.Fill fill;
		[XmlElement(Type = typeof(Fills.Fill), ElementName = "Fill", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Fills.Fill Fill
		{
			get
			{
				if (this.fill == null)
				{
					this.fill = new Fills.Fill();
					this.FillSpecified = true;
				}
				return this.fill;
			}

			set
			{
				this.fill = value;
				this.FillSpecified = true;
			}
		}
		#endregion
		#region Element Stroke
		[XmlIgnore]
		internal bool StrokeSpecified { get; set; }
		private OpenGis.Se.Strokes.Stroke stroke;
		[XmlElement(Type = typeof(OpenGis.Se.Strokes.Stroke), ElementName = "Stroke", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal OpenGis.Se.Strokes.Stroke Stroke
		{
			get
			{
				if (this.stroke == null)
				{
					this.stroke = new OpenGis.Se.Strokes.Stroke();
					this.StrokeSpecified = true;
				}
				return this.stroke;
			}

			set
			{
				this.stroke = value;
				this.StrokeSpecified = true;
			}
		}
		#endregion
		#region Element Displacement
		[XmlIgnore]
		internal bool DisplacementSpecified { get; set; }
		private DisplacementModel.Displacement displacement;
		[XmlElement(Type = typeof(DisplacementModel.Displacement), ElementName = "Displacement", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal DisplacementModel.Displacement Displacement
		{
			get
			{
				if (this.displacement == null)
				{
					this.displacement = new DisplacementModel.Displacement();
					this.DisplacementSpecified = true;
				}
				return this.displacement;
			}

			set
			{
				this.displacement = value;
				this.DisplacementSpecified = true;
			}
		}
		#endregion
		#region Element PrependicularOffset
		[XmlIgnore]
		internal bool PerpendicularOffsetSpecified { get; set; }
		/// <summary>
		/// Defaults to 0.0. With no lazy path, the flag is what tells an unset 0.0 apart from an
		/// offset explicitly assigned as 0.0.
		/// </summary>
		private double perpendicularOffset;
		[XmlElement(ElementName = "PerpendicularOffset", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double PerpendicularOffset
		{
			get
			{
				return this.perpendicularOffset;
			}

			set
			{
				this.perpendicularOffset = value;
				this.PerpendicularOffsetSpecified = true;
			}
		}
		#endregion

		public PolygonSymbolizer() : 
				base()
		{
		}

		/// <summary>
		/// Runs once, before the first instance or static use. If LicenseManager.Validate throws,
		/// type initialization fails and every later use of the type fails as well.
		/// </summary>
		static PolygonSymbolizer()
		{
			LicenseManager.Validate(typeof(PolygonSymbolizer));
		}
	}
}
