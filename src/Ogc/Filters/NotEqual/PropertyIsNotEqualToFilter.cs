/*
 * Holds the two operands of an OGC PropertyIsNotEqualTo comparison, a property name and a literal,
 * with attributes for XML and data-contract serialization. Each setter also raises a matching Set
 * flag, so callers can tell a value that was assigned, even null, from one never touched. The
 * flags carry DataMember but are marked XmlIgnore.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ogc.Filters.NotEqual
{
	/// <summary>
	/// PropertyIsNotEqualTo's concrete encoding in the 002 filter family (Ogc.Filters.Like.PropertyIsLikeFilter, Filters.*), read by MapContextLayers.Layer2.
	/// </summary>
	[DataContract]
	[Serializable]
	[XmlType(TypeName = "PropertyIsNotEqualTo", Namespace = "http://www.opengis.net/ogc")]
	internal class PropertyIsNotEqualToFilter : global::FilterOperators.BaseComparisonOps
	{
		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameSet;
		private string m_PropertyName;

		[DataMember]
		[XmlIgnore]
		internal bool LiteralSet;
		private global::Filtering.Expressions.Literal m_Literal;

		[DataMember]
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "PropertyName", Type = typeof(string), IsNullable = false)]
		internal string PropertyName
		{
			get
			{
				return this.m_PropertyName;
			}
			set
			{
				this.m_PropertyName = value;
				this.PropertyNameSet = true;
			}
		}

		[DataMember]
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", ElementName = "Literal", Type = typeof(global::Filtering.Expressions.Literal), IsNullable = false)]
		internal global::Filtering.Expressions.Literal Literal
		{
			get
			{
				// Reading Literal never yields null: the first read creates an empty Literal and
				// sets LiteralSet. So merely reading the property makes it count as set, just as
				// assigning it does.
				if (this.m_Literal == null)
				{
					this.m_Literal = new global::Filtering.Expressions.Literal();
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
	}
}
