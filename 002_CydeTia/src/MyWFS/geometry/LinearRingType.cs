using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[DesignerCategory("code")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	public class LinearRingType : AbstractRingType
	{
		private object[] itemsField;

		private ItemsChoiceType7[] itemsElementNameField;

		public LinearRingType()
		{
		}

		[XmlElement("pointRep", typeof(PointPropertyType))]
		[XmlElement("posList", typeof(DirectPositionListType))]
		[XmlChoiceIdentifierAttribute("ItemsElementName")]
		[XmlElement("pointProperty", typeof(PointPropertyType))]
		[XmlElement("coord", typeof(CoordType))]
		[XmlElement("pos", typeof(DirectPositionType))]
		[XmlElement("coordinates", typeof(CoordinatesType))]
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
		public ItemsChoiceType7[] ItemsElementName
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
