using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[DebuggerStepThrough]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DesignerCategory("code")]
	public class OffsetCurveType : AbstractCurveSegmentType
	{

		private CurvePropertyType offsetBaseField;

		private LengthType distanceField;

		private VectorType refDirectionField;

		public OffsetCurveType()
		{
			this.offsetBaseField = new CurvePropertyType();
			this.distanceField = new LengthType();
			this.refDirectionField = new VectorType();
		}
		public CurvePropertyType offsetBase
		{
			get
			{
				return this.offsetBaseField;
			}
			set
			{
				this.offsetBaseField = value;
			}
		}
		public LengthType distance
		{
			get
			{
				return this.distanceField;
			}
			set
			{
				this.distanceField = value;
			}
		}
		public VectorType refDirection
		{
			get
			{
				return this.refDirectionField;
			}
			set
			{
				this.refDirectionField = value;
			}
		}
	}
}
