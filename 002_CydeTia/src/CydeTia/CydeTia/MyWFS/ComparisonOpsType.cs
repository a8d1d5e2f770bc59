using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;
namespace CydeTia.MyWFS
{
	[DebuggerStepThrough]
	[Serializable]
	[DesignerCategory("code")]
	[XmlInclude(typeof(BinaryComparisonOpType))]
	[XmlInclude(typeof(PropertyIsLikeType))]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlInclude(typeof(PropertyIsNullType))]
	[XmlInclude(typeof(PropertyIsBetweenType))]
	[XmlType(Namespace = "http://www.opengis.net/ogc")]
	public abstract class ComparisonOpsType
	{
	}
}
