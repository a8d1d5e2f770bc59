using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[XmlInclude(typeof(ArcByBulgeType))]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	public class ArcStringByBulgeType : AbstractCurveSegmentType
	{
		private object[] itemsField;

		private ItemsChoiceType4[] itemsElementNameField;

		private List<double> bulgeField;

		private List<VectorType> normalField;

		private CurveInterpolationType interpolationField;

		private string numArcField;

		public ArcStringByBulgeType()
		{
			this.normalField = new List<VectorType>();
			this.bulgeField = new List<double>();
			this.interpolationField = CurveInterpolationType.circularArc2PointWithBulge;
		}

		[XmlElement("posList", typeof(DirectPositionListType))]
		[XmlElement("pos", typeof(DirectPositionType))]
		[XmlElement("pointRep", typeof(PointPropertyType))]
		[XmlElement("pointProperty", typeof(PointPropertyType))]
		[XmlChoiceIdentifierAttribute("ItemsElementName")]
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
		public ItemsChoiceType4[] ItemsElementName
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


		[XmlElement("bulge")]
		public List<double> bulge
		{
			get
			{
				return this.bulgeField;
			}
			set
			{
				this.bulgeField = value;
			}
		}

		[XmlElement("normal")]
		public List<VectorType> normal
		{
			get
			{
				return this.normalField;
			}
			set
			{
				this.normalField = value;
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
