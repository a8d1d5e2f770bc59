/*
 * Carries the single operand of an OGC PropertyIsNull test, a property name, in serializable form.
 * It also records whether that name was ever assigned.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace OgcPropertyIsNullFilters
{
	[Serializable()]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[DataContract]
	[XmlType(TypeName = "PropertyIsNull", Namespace = "http://www.opengis.net/ogc")]
	internal class PropertyIsNull : ComparisonFilters.ComparisonOperatorsBase
	{
	
		private string propertyName;

		[DataMember]
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool PropertyNameSpecified;

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="PropertyName", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
		[DataMember]
		internal string PropertyName
		{
			get
			{
				return this.propertyName;
			}
			set
			{
				// Any assignment, including null or an empty string, sets PropertyNameSpecified to
				// true, and nothing resets it.
				this.propertyName = value;
				this.PropertyNameSpecified = true;
			}
		}

		static PropertyIsNull()
		{
			LicenseManager.Validate(typeof(PropertyIsNull));
		}
    }
}
