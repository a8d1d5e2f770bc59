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
	[XmlInclude(typeof(GmlObjectIdType))]
	[XmlInclude(typeof(FeatureIdType))]
	[XmlType(Namespace = "http://www.opengis.net/ogc")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	public abstract class AbstractIdType
	{
	}
}
