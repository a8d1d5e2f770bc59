/*
 * Represents an equality comparison of a named property against a literal value, with flags
 * recording which of the two was assigned. The literal is built empty on first read, so it is
 * never returned as null. PropertyName stays null until it is set.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace EqualComparison
{
	[Serializable]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PropertyIsEqualTo", Namespace = "http://www.opengis.net/ogc")]
	internal class EqualToPredicate : ComparisonFilters.ComparisonOperatorsBase
	{
		private OgcFilters.Literal literal;

		[XmlElement(Type = typeof(OgcFilters.Literal), ElementName = "Literal", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc")]
		[DataMember]
		internal OgcFilters.Literal Literal
		{
			get
			{
				// On-demand creation also sets LiteralChanged, so a caller that only reads Literal
				// sees it flagged.
				if (literal == null)
				{
					literal = new OgcFilters.Literal();
					LiteralChanged = true;
				}
				return literal;
			}
			set
			{
				literal = value;
				LiteralChanged = true;
			}
		}

		[DataMember]
		[XmlIgnore]
		internal bool LiteralChanged;
		private string propertyName;

		[XmlElement(Type = typeof(string), ElementName = "PropertyName", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc")]
		[DataMember]
		internal string PropertyName
		{
			get
			{
				return propertyName;
			}
			set
			{
				// Any assignment, null included, marks the name as changed.
				propertyName = value;
				PropertyNameChanged = true;
			}
		}

		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameChanged;

		/// <summary>
		/// If validation throws here, the type initializer fails and the class can't be used for
		/// the rest of the process.
		/// </summary>
		static EqualToPredicate()
		{
			LicenseManager.Validate(typeof(EqualToPredicate));
		}
	}
}
