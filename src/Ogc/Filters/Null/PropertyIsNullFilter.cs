/*
 * Holds the property name, which is the only operand of an OGC PropertyIsNull comparison. Its
 * setter also sets PropertyNameSet, so code can tell a name that was assigned, even a null one,
 * from one never given. The flag is a data member but is marked XmlIgnore.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Ogc.Filters.Null
{
	/// <summary>
	/// PropertyIsNull's concrete encoding in the 002 filter family (Ogc.Filters.Like.PropertyIsLikeFilter, Filters.*), read by MapContextLayers.Layer2.
	/// </summary>
	[DataContract]
	[Serializable]
	[XmlType(TypeName = "PropertyIsNull", Namespace = "http://www.opengis.net/ogc")]
	internal class PropertyIsNullFilter : global::FilterOperators.BaseComparisonOps
	{
		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameSet;
		private string m_PropertyName;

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
	}
}
