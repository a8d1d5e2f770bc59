using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
namespace CydeTia.MyWFS
{
	[DebuggerStepThrough]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://www.opengis.net/ogc")]
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	public class BinaryComparisonOpType : ComparisonOpsType
	{
		private List<ExpressionType> expressionField;

		private bool matchCaseField;

		public BinaryComparisonOpType()
		{
            expressionField = new List<ExpressionType>();
			matchCaseField = true;
		}

		[XmlElement("expression")]
		[XmlElement("PropertyName", typeof(PropertyNameType))]
		[XmlElement("Literal", typeof(LiteralType))]
		public List<ExpressionType> expression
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

		[DefaultValue(true)]
		[XmlAttribute]
		public bool matchCase
		{
			get
			{
				return matchCaseField;
			}
			set
			{
				matchCaseField = value;
			}
		}
	}
}
