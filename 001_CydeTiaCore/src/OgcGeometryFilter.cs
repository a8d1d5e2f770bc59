/*
 * Represents an OGC filter geometry operand that holds only a PropertyName string in the OGC
 * namespace. The value is stored as given, with no set flag and no check.
 */
using System;
using System.Xml.Serialization;

namespace OgcGeometry
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "Geometry", Namespace = "http://www.opengis.net/ogc")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	internal class OgcGeometryFilter
	{
		private string propertyNameField;

		[XmlElement(ElementName = "PropertyName", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc")]
		internal string PropertyName {
			get {
				return this.propertyNameField;
			}
			set {
				this.propertyNameField = value;
			}
		}

		/// <summary>
		/// Validates the license once, before first use; a failed check makes every use of the type
		/// throw.
		/// </summary>
		static OgcGeometryFilter() {
			System.ComponentModel.LicenseManager.Validate(typeof(OgcGeometryFilter));
		}
	}
}
