using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[Serializable]
	[XmlInclude(typeof(CircleType))]
	[DesignerCategory("code")]
	[XmlType(Namespace="http://www.opengis.net/gml")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	public class ArcType : ArcStringType
	{
	}
}
