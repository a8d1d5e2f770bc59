/*
 * Models a like comparison between a named property and a literal value, written to XML under the
 * OGC filter namespace or through data contracts. Setters raise a flag for each value they assign,
 * and Literal's getter creates an empty value when none exists.
 */
using ComparisonOperatorBase = FilterOperators.BaseComparisonOps;
using ExpressionValue = Filtering.Expressions.Literal;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ogc.Filters.Like
{
	/// <summary>
	/// PropertyIsLike's concrete encoding.
	/// </summary>
	[DataContract]
	[Serializable]
	[LicenseProvider(typeof(RuntimeLicenseProvider))]
	[XmlType(TypeName = "PropertyIsLike", Namespace = "http://www.opengis.net/ogc")]
	internal class PropertyIsLikeFilter : ComparisonOperatorBase
	{
		#region PrivateMembers

		/// <summary>
		/// True once PropertyName has been assigned, even with null. Data contract serialization
		/// carries it, while XML skips it.
		/// </summary>
		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameSet;
		private string m_PropertyName;

		[XmlIgnore]
		[DataMember]
		internal bool LiteralSet;
		private ExpressionValue m_Literal;

		#endregion PrivateMembers

		static PropertyIsLikeFilter()
		{
			// Validated once per type, before first use. LicenseManager.Validate throws a
			// LicenseException when no license is granted.
			LicenseManager.Validate(typeof(PropertyIsLikeFilter));
		}

		#region Public_Properties

		/// <summary>
		/// Specifies a property name.
		/// </summary>
		[DataMember]
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "PropertyName", Type = typeof(string), IsNullable = false)]
		internal string PropertyName
		{
			get { return this.m_PropertyName; }
			set
			{
				this.m_PropertyName = value;
				this.PropertyNameSet = true;
			}
		}

		[DataMember]
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "Literal", Type = typeof(ExpressionValue), IsNullable = false)]
		internal ExpressionValue Literal
		{
			get
			{
				// A plain read also marks LiteralSet true, because the getter stores a fresh empty
				// literal when the field is null.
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
