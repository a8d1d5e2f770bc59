using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	public class CompositeCurveType : AbstractCurveType
	{
		private List<CurvePropertyType> curveMemberField;

		public CompositeCurveType()
		{
			this.curveMemberField = new List<CurvePropertyType>();
		}

		[XmlElement("curveMember")]
		public List<CurvePropertyType> curveMember
		{
			get
			{
				return this.curveMemberField;
			}
			set
			{
				this.curveMemberField = value;
			}
		}
	}
}
