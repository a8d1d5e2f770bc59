/*
 * Models a greater-than comparison of a named property against a literal, for XML and
 * data-contract serialization. Each value has a Specified flag that its setter sets. Literal is
 * also created empty and flagged on first read, whereas PropertyName returns null until assigned.
 * License validation runs in the static constructor before first use.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Filters.Greater
{
	/// <summary>
	/// PropertyIsGreaterThan 
	/// </summary>
	[Serializable]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PropertyIsGreaterThan", Namespace = "http://www.opengis.net/ogc")]
	class PropertyIsGreaterThan : FilterOperators.BaseComparisonOps
	{
		#region Element PropertyName
		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameSpecified { get; set; }
		private string propertyName;
		[DataMember]
		[XmlElement(Type = typeof(string), ElementName = "PropertyName", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc")]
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
		#endregion
		#region Element Literal
		[DataMember]
		[XmlIgnore]
		internal bool LiteralSpecified { get; set; }
		private Filtering.Expressions.Literal literal;
		[DataMember]
		[XmlElement(Type = typeof(Filtering.Expressions.Literal), ElementName = "Literal", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc")]
		internal Filtering.Expressions.Literal Literal
		{
			get
			{
				if (this.literal == null)
				{
					this.literal = new Filtering.Expressions.Literal();
					this.LiteralSpecified = true;
				}
				return this.literal;
			}

			set
			{
				// Assigning null still sets LiteralSpecified, and the next read replaces the null
				// with a new empty literal.
				this.literal = value;
				this.LiteralSpecified = true;
			}
		}
		#endregion

		public PropertyIsGreaterThan() : 
				base()
		{
		}

		static PropertyIsGreaterThan()
		{
			LicenseManager.Validate(typeof(PropertyIsGreaterThan));
		}
	}
}
