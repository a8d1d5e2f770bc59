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
    public class UpperBoundaryType
	{
		private ExpressionType expressionField;

		[XmlElement("Literal", typeof(LiteralType))]
		public ExpressionType expression
		{
			get
			{
				return expressionField;
			}
			set
			{
				expressionField = value;
			}
		}
	}
}
