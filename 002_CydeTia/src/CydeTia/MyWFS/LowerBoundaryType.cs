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
	[XmlType(Namespace = "http://www.opengis.net/ogc")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	public class LowerBoundaryType
	{
		private ExpressionType itemField;

		[XmlElement("expression")]
		[XmlElement("Literal", typeof(LiteralType))]
		public ExpressionType Item
		{
			get
			{
				return itemField;
			}
			set
			{
				itemField = value;
			}
		}
	}
}
