/*
 * Describes how polygons are drawn: a geometry source, a fill, a stroke, a displacement and a
 * perpendicular offset. Each member is paired with a flag that tells whether it was set or created
 * on demand. The four reference members build an empty default on first read when null, so their
 * getters never hand back null. The offset is a double with no lazy step, so its flag changes only
 * when the setter runs. That lets callers tell an explicit 0 from the default 0. All flags are
 * XmlIgnore and stay out of XML.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Styling
{
	[Serializable]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PolygonSymbolizer", Namespace = "http://www.opengis.net/se")]
	internal class PolygonSymbolizer : SymbolizerModel.BaseSymbolizer
	{
		private OgcGeometry.OgcGeometryFilter geometry;
		private Se.Fills.Fill fill;
		private StrokeModel.Stroke stroke;
		private Se.Displacement.Displacement2 displacement;
		private double prependicularOffset;

		[XmlElement(Type = typeof(OgcGeometry.OgcGeometryFilter), ElementName = "Geometry", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal OgcGeometry.OgcGeometryFilter Geometry
		{
			get
			{
				// The first read of a null geometry builds an empty OgcGeometryFilter and raises
				// GeometryChanged, so merely inspecting the property marks it changed. Fill,
				// Stroke and Displacement repeat this pattern.
				if (geometry == null)
				{
					geometry = new OgcGeometry.OgcGeometryFilter();
					GeometryChanged = true;
				}
				return geometry;
			}
			set
			{
				// Setting null clears the field but still raises the flag; the next read then
				// swaps in a fresh empty filter.
				geometry = value;
				GeometryChanged = true;
			}
		}

		[XmlIgnore]
		internal bool GeometryChanged;
		[XmlElement(Type = typeof(Se.Fills.Fill), ElementName = "Fill", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Se.Fills.Fill Fill
		{
			get
			{
				// An unset fill becomes a new empty Fill here, which later reads will share.
				if (fill == null)
				{
					fill = new Se.Fills.Fill();
					FillChanged = true;
				}
				return fill;
			}
			set
			{
				fill = value;
				FillChanged = true;
			}
		}
		[XmlIgnore]
		internal bool FillChanged;
		[XmlElement(Type = typeof(StrokeModel.Stroke), ElementName = "Stroke", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal StrokeModel.Stroke Stroke
		{
			get
			{
				if (stroke == null)
				{
					stroke = new StrokeModel.Stroke();
					StrokeChanged = true;
				}
				return stroke;
			}
			set
			{
				stroke = value;
				StrokeChanged = true;
			}
		}
		[XmlIgnore]
		internal bool StrokeChanged;
		[XmlElement(Type = typeof(Se.Displacement.Displacement2), ElementName = "Displacement", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Se.Displacement.Displacement2 Displacement
		{
			get
			{
				// Same on-demand creation for the displacement, flagged like the others.
				if (displacement == null)
				{
					displacement = new Se.Displacement.Displacement2();
					DisplacementChanged = true;
				}
				return displacement;
			}
			set
			{
				displacement = value;
				DisplacementChanged = true;
			}
		}
		[XmlIgnore]
		internal bool DisplacementChanged;
		/// <summary>
		/// The element is written as PerpendicularOffset whatever the property is called; no Type
		/// is given, so the element follows the double property type.
		/// </summary>
		[XmlElement(ElementName = "PerpendicularOffset", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double PrependicularOffset
		{
			get
			{
				return prependicularOffset;
			}
			set
			{
				prependicularOffset = value;
				PerpendicularOffsetChanged = true;
			}
		}

		[XmlIgnore]
		internal bool PerpendicularOffsetChanged;

		/// <summary>
		/// The license is checked once per type load; a failed validation makes every later use of
		/// the class throw.
		/// </summary>
		static PolygonSymbolizer()
		{
			LicenseManager.Validate(typeof(PolygonSymbolizer));
		}
	}
}
