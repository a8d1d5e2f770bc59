/*
 * Wraps a single SE Graphic as the content of a GraphicFill element. graphicSet records whether
 * Graphic was ever assigned or first read.
 */
using System;
using System.Xml.Serialization;

namespace SeGraphicFill
{
	[System.SerializableAttribute()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "GraphicFill", Namespace = "http://www.opengis.net/se")]
	internal class GraphicFill
	{
		[XmlIgnore]
		internal bool graphicSet;

		private SeGraphic.Graphic graphicField;

		[XmlElement(Type = typeof(SeGraphic.Graphic), ElementName = "Graphic", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
		internal SeGraphic.Graphic Graphic {
			get {
				// Reading Graphic never returns null: a missing one is replaced by a new default
				// Graphic and the flag is raised.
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

		/// <summary>
		/// The license check runs once, before first use of the type.
		/// </summary>
		static GraphicFill() {
			System.ComponentModel.LicenseManager.Validate(typeof(GraphicFill));
		}
	}
}
