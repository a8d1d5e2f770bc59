/*
 * Models a greater-than-or-equal comparison of a named property against a literal value, for XML
 * in the OGC filter namespace and for data contract serialization. Flags record when each value is
 * assigned; here the name flag is called NameSet rather than PropertyNameSet.
 */
using ComparisonOperatorBase = FilterOperators.BaseComparisonOps;
using ExpressionValue = Filtering.Expressions.Literal;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace OrEqualFilters
{
	/// <summary>
	/// Encoding class for the "PropertyIsGreaterThanOrEqualTo" element.
	/// </summary>
	[DataContract]
	[Serializable]
	[LicenseProvider(typeof(RuntimeLicenseProvider))]
	[XmlType(TypeName = "PropertyIsGreaterThanOrEqualTo", Namespace = "http://www.opengis.net/ogc")]
	internal class PropertyIsGreaterThanOrEqualToFilter : ComparisonOperatorBase
	{
		#region PrivateMembers

		/// <summary>
		/// Raised by the PropertyName setter whatever value is given. XML output ignores it, while
		/// data contracts keep it.
		/// </summary>
		[XmlIgnore]
		[DataMember]
		internal bool NameSet;
		private string m_PropertyName;

		[DataMember]
		[XmlIgnore]
		internal bool LiteralSet;
		private ExpressionValue m_Literal;

		#endregion PrivateMembers

		static PropertyIsGreaterThanOrEqualToFilter()
		{
			// Checked once, on first use of the type; LicenseManager.Validate throws a
			// LicenseException if the license is missing.
			LicenseManager.Validate(typeof(PropertyIsGreaterThanOrEqualToFilter));
		}

		#region Public_Properties

		/// <summary>
		/// Specifies a property name.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "PropertyName", Type = typeof(string), IsNullable = false)]
		[DataMember]
		internal string PropertyName
		{
			get { return this.m_PropertyName; }
			set
			{
				this.m_PropertyName = value;
				this.NameSet = true;
			}
		}

		[DataMember]
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "Literal", Type = typeof(ExpressionValue), IsNullable = false)]
		internal ExpressionValue Literal
		{
			get
			{
				// Creating the empty literal on first read also sets LiteralSet, so merely reading
				// Literal marks it as present.
				if (this.m_Literal == null)
				{
					this.m_Literal = new ExpressionValue();
					this.LiteralSet = true;
				}
				return this.m_Literal;
			}
			set
			{
				this.m_Literal = value;
				this.LiteralSet = true;
			}
		}

		#endregion Public_Properties
	}
}
