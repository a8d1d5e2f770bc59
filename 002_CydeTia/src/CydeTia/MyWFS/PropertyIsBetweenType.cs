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
	public class PropertyIsBetweenType : ComparisonOpsType
	{
		private ExpressionType expressionField;

		private LowerBoundaryType lowerBoundaryField;

		private UpperBoundaryType upperBoundaryField;

		public PropertyIsBetweenType()
		{
			upperBoundaryField = new UpperBoundaryType();
			lowerBoundaryField = new LowerBoundaryType();
		}

		[XmlElement("PropertyName", typeof(PropertyNameType))]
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

		public LowerBoundaryType LowerBoundary
		{
			get
			{
				return lowerBoundaryField;
			}
			set
			{
				lowerBoundaryField = value;
			}
		}

		public UpperBoundaryType UpperBoundary
		{
			get
			{
				return upperBoundaryField;
			}
			set
			{
				upperBoundaryField = value;
			}
		}
	}
}
