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
	[XmlInclude(typeof(CircleByCenterPointType))]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	public class ArcByCenterPointType : AbstractCurveSegmentType
	{
		private object itemField;

		private ItemChoiceType1 itemElementNameField;

		private LengthType radiusField;

		private AngleType startAngleField;

		private AngleType endAngleField;

		private CurveInterpolationType interpolationField;

		private string numArcField;

		public ArcByCenterPointType()
		{
			this.endAngleField = new AngleType();
			this.startAngleField = new AngleType();
			this.radiusField = new LengthType();
			this.interpolationField = CurveInterpolationType.circularArcCenterPointWithRadius;
			this.numArcField = "1";
		}

		[XmlElement("pointProperty", typeof(PointPropertyType))]
		[XmlElement("pos", typeof(DirectPositionType))]
		[XmlElement("posList", typeof(DirectPositionListType))]
		[XmlChoiceIdentifierAttribute("ItemElementName")]
		[XmlElement("coordinates", typeof(CoordinatesType))]
		[XmlElement("pointRep", typeof(PointPropertyType))]
		public object Item
		{
			get
			{
				return this.itemField;
			}
			set
			{
				this.itemField = value;
			}
		}

		[XmlIgnore()]
		public ItemChoiceType1 ItemElementName
		{
			get
			{
				return this.itemElementNameField;
			}
			set
			{
				this.itemElementNameField = value;
			}
		}

		public LengthType radius
		{
			get
			{
				return this.radiusField;
			}
			set
			{
				this.radiusField = value;
			}
		}

		public AngleType startAngle
		{
			get
			{
				return this.startAngleField;
			}
			set
			{
				this.startAngleField = value;
			}
		}

		public AngleType endAngle
		{
			get
			{
				return this.endAngleField;
			}
			set
			{
				this.endAngleField = value;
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
