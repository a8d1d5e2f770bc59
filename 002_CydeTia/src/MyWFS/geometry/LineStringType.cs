using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[DesignerCategory("code")]
	[DebuggerStepThrough]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	public class LineStringType : AbstractCurveType
	{
		private object[] itemsField;

		private ItemsChoiceType1[] itemsElementNameField;

		public LineStringType()
		{
		}

		[XmlChoiceIdentifierAttribute("ItemsElementName")]
		[XmlElement("coordinates", typeof(CoordinatesType))]
		[XmlElement("posList", typeof(DirectPositionListType))]
		[XmlElement("coord", typeof(CoordType))]
		[XmlElement("pointProperty", typeof(PointPropertyType))]
		[XmlElement("pointRep", typeof(PointPropertyType))]
		[XmlElement("pos", typeof(DirectPositionType))]
		public object[] Items
		{
			get
			{
				return this.itemsField;
			}
			set
			{
				this.itemsField = value;
			}
		}

		[XmlElement("ItemsElementName")]
		[XmlIgnore()]
		public ItemsChoiceType1[] ItemsElementName
		{
			get
			{
				return this.itemsElementNameField;
			}
			set
			{
				this.itemsElementNameField = value;
			}
		}
	}
}
