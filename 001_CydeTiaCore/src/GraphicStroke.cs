/*
 * Describes a graphic repeated along a line: the Graphic to draw plus an InitialGap and a Gap, all
 * SE elements. Each property has an internal flag that XML serialization ignores. The gap flags
 * rise only on assignment, while graphicSet also rises when Graphic is first read and created.
 */
using System;
using System.Xml.Serialization;

namespace SeGraphicStroke
{
	[System.SerializableAttribute()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "GraphicStroke", Namespace = "http://www.opengis.net/se")]
	internal class GraphicStroke
	{
		[XmlIgnore]
		internal bool gapSet;

		[XmlIgnore]
		internal bool graphicSet;

		[XmlIgnore]
		internal bool initialGapSet;

		/// <summary>
		/// Both gaps default to 0, so gapSet and initialGapSet are what separate an explicit 0 from
		/// an unset value.
		/// </summary>
		private double initialGapField;

		private double gapField;

		private SeGraphic.Graphic graphicField;

		[XmlElement(Type = typeof(SeGraphic.Graphic), ElementName = "Graphic", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal SeGraphic.Graphic Graphic {
			get {
				// Creates a default Graphic on first read so callers can set its members in place.
				// For example, stroke.Graphic.Size = 4 raises graphicSet here and sizeSet inside
				// Graphic.
				if ((this.graphicField == null)) {
					this.graphicField = new SeGraphic.Graphic();
					this.graphicSet = true;
				}
				return this.graphicField;
			}
			set {
				this.graphicField = value;
				this.graphicSet = true;
			}
		}

		[XmlElement(ElementName = "InitialGap", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double InitialGap {
			get {
				return this.initialGapField;
			}
			set {
				this.initialGapField = value;
				this.initialGapSet = true;
			}
		}

		[XmlElement(ElementName = "Gap", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Gap {
			get {
				return this.gapField;
			}
			set {
				this.gapField = value;
				this.gapSet = true;
			}
		}

		/// <summary>
		/// A failed license check here makes the type unusable for the rest of the process.
		/// </summary>
		static GraphicStroke() {
			System.ComponentModel.LicenseManager.Validate(typeof(GraphicStroke));
		}
	}
}
