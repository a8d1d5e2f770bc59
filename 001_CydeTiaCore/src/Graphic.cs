/*
 * Models a symbology graphic: opacity, size and rotation numbers plus an anchor point, a
 * displacement, external graphics and marks, mapped to SE-namespace elements. Each property pairs
 * a backing field with an internal, XML-ignored flag that tells other code which values were
 * given. Numeric setters raise their flag. Reference-typed getters create an empty object on first
 * read and raise their flag too, so merely reading such a property counts as setting it. A static
 * constructor validates the license before the type can be used.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SeGraphic
{
	[System.SerializableAttribute()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "Graphic", Namespace = "http://www.opengis.net/se")]
	internal class Graphic
	{
		/// <summary>
		/// Raised by any write to AnchorPoint, or by the first read that finds the field null;
		/// nothing here ever clears it.
		/// </summary>
		[XmlIgnore]
		internal bool anchorPointSet;

		[XmlIgnore]
		internal bool displacementSet;

		[XmlIgnore]
		internal bool externalGraphicsSet;

		private double opacityField;

		private AnchorPointModel.AnchorPoint anchorPointField;

		private Se.Displacement.Displacement2 displacementField;

		private System.Collections.Generic.List<SymbologyEncoding.Graphics.ExternalGraphic> externalGraphicField;

		private System.Collections.Generic.List<SeMarkTypes.Mark> markField;

		private double rotationField;

		private double sizeField;

		[XmlIgnore]
		internal bool marksSet;

		/// <summary>
		/// opacityField defaults to 0, so without this flag an explicit Opacity of 0 and no Opacity
		/// at all would look the same.
		/// </summary>
		[XmlIgnore]
		internal bool opacitySet;

		[XmlIgnore]
		internal bool rotationSet;

		[XmlIgnore]
		internal bool sizeSet;

		[XmlElement(ElementName = "Opacity", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Opacity {
			get {
				return this.opacityField;
			}
			set {
				this.opacityField = value;
				this.opacitySet = true;
			}
		}

		[XmlElement(Type = typeof(SymbologyEncoding.Graphics.ExternalGraphic), ElementName = "ExternalGraphic", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal System.Collections.Generic.List<SymbologyEncoding.Graphics.ExternalGraphic> ExternalGraphics {
			// Lazily creates an empty list and raises externalGraphicsSet, so callers can Add
			// without a null check, but even an untouched read marks the element as given.
			// Assigning null stores null and still raises the flag; the next read then replaces it
			// with a new empty list.
			get {
				if ((this.externalGraphicField == null)) {
					this.externalGraphicField = new System.Collections.Generic.List<SymbologyEncoding.Graphics.ExternalGraphic>();
					this.externalGraphicsSet = true;
				}
				return this.externalGraphicField;
			}
			set {
				this.externalGraphicField = value;
				this.externalGraphicsSet = true;
			}
		}

		[XmlElement(Type = typeof(SeMarkTypes.Mark), ElementName = "Mark", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal System.Collections.Generic.List<SeMarkTypes.Mark> Marks {
			// Same lazy pattern as ExternalGraphics: once read, an empty list counts as set.
			get {
				if ((this.markField == null)) {
					this.markField = new System.Collections.Generic.List<SeMarkTypes.Mark>();
					this.marksSet = true;
				}
				return this.markField;
			}
			set {
				this.markField = value;
				this.marksSet = true;
			}
		}

		[XmlElement(ElementName = "Size", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Size {
			get {
				return this.sizeField;
			}
			// Any assignment raises sizeSet, including 0 or a value equal to the current one.
			set {
				this.sizeField = value;
				this.sizeSet = true;
			}
		}

		[XmlElement(ElementName = "Rotation", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal double Rotation {
			get {
				return this.rotationField;
			}
			set {
				this.rotationField = value;
				this.rotationSet = true;
			}
		}

		[XmlElement(Type = typeof(AnchorPointModel.AnchorPoint), ElementName = "AnchorPoint", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal AnchorPointModel.AnchorPoint AnchorPoint {
			get {
				// The first read replaces a null field with a default AnchorPoint; Displacement
				// below behaves the same way with its own flag.
				if ((this.anchorPointField == null)) {
					this.anchorPointField = new AnchorPointModel.AnchorPoint();
					this.anchorPointSet = true;
				}
				return this.anchorPointField;
			}
			set {
				this.anchorPointField = value;
				this.anchorPointSet = true;
			}
		}

		[XmlElement(Type = typeof(Se.Displacement.Displacement2), ElementName = "Displacement", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal Se.Displacement.Displacement2 Displacement {
			get {
				if ((this.displacementField == null)) {
					this.displacementField = new Se.Displacement.Displacement2();
					this.displacementSet = true;
				}
				return this.displacementField;
			}
			set {
				this.displacementField = value;
				this.displacementSet = true;
			}
		}

		/// <summary>
		/// The license check runs once per type; if it fails, every later use of Graphic throws.
		/// </summary>
		static Graphic() {
			System.ComponentModel.LicenseManager.Validate(typeof(Graphic));
		}
	}
}
