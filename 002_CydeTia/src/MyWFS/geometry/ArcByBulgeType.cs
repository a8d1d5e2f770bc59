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
	public class ArcByBulgeType : ArcStringByBulgeType
	{
	}
}
