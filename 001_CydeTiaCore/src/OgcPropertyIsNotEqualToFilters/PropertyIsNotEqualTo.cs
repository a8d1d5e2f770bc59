/*
 * Stores the operands of an OGC PropertyIsNotEqualTo comparison, a property name and a literal,
 * for XML and data-contract serialization. Neither setter checks its value, but each setter
 * records that a value was supplied in a Specified flag. Reading Literal also creates an empty one
 * on demand.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace OgcPropertyIsNotEqualToFilters
{
	[Serializable()]
	[XmlType(TypeName = "PropertyIsNotEqualTo", Namespace = "http://www.opengis.net/ogc")]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class PropertyIsNotEqualTo : ComparisonFilters.ComparisonOperatorsBase
	{
	
		private OgcFilters.Literal literal;
		
		private string propertyName;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[DataMember]
		internal bool LiteralSpecified;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[DataMember]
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
				// The flag is raised even when the value is null, so PropertyNameSpecified reports
				// only that the setter ran, not that a name exists.
				this.propertyName = value;
				this.PropertyNameSpecified = true;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(OgcFilters.Literal), ElementName="Literal", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
		[DataMember]
		internal OgcFilters.Literal Literal
		{
			get
			{
				// Lazy creation means callers never receive null from this getter. The side effect
				// is that LiteralSpecified becomes true as soon as anyone reads it.
				if ((this.literal == null))
				{
					this.literal = new OgcFilters.Literal();
					this.LiteralSpecified = true;
				}
				return this.literal;
			}
			set
			{
				this.literal = value;
				this.LiteralSpecified = true;
			}
		}

		static PropertyIsNotEqualTo()
		{
			// The license is checked once per type before any member is touched. A failure makes
			// every later use of the class fail too.
			LicenseManager.Validate(typeof(PropertyIsNotEqualTo));
		}
    }
}
