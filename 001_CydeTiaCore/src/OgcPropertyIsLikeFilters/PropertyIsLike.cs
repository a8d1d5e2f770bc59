/*
 * Holds the two operands of an OGC PropertyIsLike comparison, a property name and a literal, as a
 * serializable data shape with no matching logic of its own. Each operand has a Specified flag
 * that its setter raises, and a license check runs before the type is first used.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace OgcPropertyIsLikeFilters
{
	[Serializable()]
	[DataContract]
	[XmlType(TypeName = "PropertyIsLike", Namespace = "http://www.opengis.net/ogc")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	internal class PropertyIsLike : ComparisonFilters.ComparisonOperatorsBase
	{
	
		private OgcFilters.Literal literal;
		
		private string propertyName;

		/// <summary>
		/// Raised by the Literal setter and by the Literal getter's lazy creation. It never returns
		/// to false. DataMember lets data-contract serialization carry it even though it is
		/// internal.
		/// </summary>
		[DataMember]
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool LiteralSpecified;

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
				this.propertyName = value;
				this.PropertyNameSpecified = true;
			}
		}

		[DataMember]
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(OgcFilters.Literal), ElementName="Literal", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
		internal OgcFilters.Literal Literal
		{
			get
			{
				// A read while unset creates an empty Literal and raises LiteralSpecified, so even
				// a read marks the operand present. Setting null and reading again yields a fresh
				// empty instance.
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

		static PropertyIsLike()
		{
			// If LicenseManager.Validate throws, the exception escapes this static constructor as
			// a TypeInitializationException, and the type stays unusable afterwards.
			LicenseManager.Validate(typeof(PropertyIsLike));
		}
    }
}
