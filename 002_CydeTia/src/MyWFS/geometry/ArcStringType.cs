using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlInclude(typeof(CircleType))]
	[XmlInclude(typeof(ArcType))]
	public class ArcStringType : AbstractCurveSegmentType
	{

		private object[] itemsField;

		private ItemsChoiceType3[] itemsElementNameField;

		private CurveInterpolationType interpolationField;

		private string numArcField;


		public ArcStringType()
		{
			this.interpolationField = CurveInterpolationType.circularArc3Points;
		}

		[XmlElement("posList", typeof(DirectPositionListType))]
		[XmlElement("coordinates", typeof(CoordinatesType))]
		[XmlChoiceIdentifierAttribute("ItemsElementName")]
		[XmlElement("pos", typeof(DirectPositionType))]
		[XmlElement("pointRep", typeof(PointPropertyType))]
		[XmlElement("pointProperty", typeof(PointPropertyType))]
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
		public ItemsChoiceType3[] ItemsElementName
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

		[XmlAttribute(DataType="integer")]
		public string numArc
		{
			get
			{
				return this.numArcField;
			}
			set
			{
				this.numArcField = value;
			}
		}
	}
}
