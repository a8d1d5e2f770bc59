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
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	public class LineStringSegmentType : AbstractCurveSegmentType
	{
		private object[] itemsField;

		private ItemsChoiceType2[] itemsElementNameField;

		private CurveInterpolationType interpolationField;

		public LineStringSegmentType()
		{
			this.interpolationField = CurveInterpolationType.linear;
		}

		[XmlElement("coordinates", typeof(CoordinatesType))]
		[XmlElement("pointProperty", typeof(PointPropertyType))]
		[XmlChoiceIdentifierAttribute("ItemsElementName")]
		[XmlElement("pointRep", typeof(PointPropertyType))]
		[XmlElement("pos", typeof(DirectPositionType))]
		[XmlElement("posList", typeof(DirectPositionListType))]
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
		public ItemsChoiceType2[] ItemsElementName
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
		[XmlAttribute()]
		public CurveInterpolationType interpolation
		{
			get
			{
				return this.interpolationField;
			}
			set
			{
				this.interpolationField = value;
			}
		}
	}
}
