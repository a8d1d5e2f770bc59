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
	public class PropertyIsLikeType : ComparisonOpsType
	{
		private PropertyNameType propertyNameField;

		private LiteralType literalField;

		private string wildCardField;

		private string singleCharField;

		private string escapeCharField;

		private bool matchCaseField;

		public PropertyIsLikeType()
		{
			literalField = new LiteralType();
			propertyNameField = new PropertyNameType();
			matchCaseField = true;
		}

		public PropertyNameType PropertyName
		{
			get
			{
				return propertyNameField;
			}
			set
			{
				propertyNameField = value;
			}
		}

		public LiteralType Literal
		{
			get
			{
				return literalField;
			}
			set
			{
				literalField = value;
			}
		}

		[XmlAttribute]
		public string wildCard
		{
			get
			{
				return wildCardField;
			}
			set
			{
				wildCardField = value;
			}
		}

		[XmlAttribute]
		public string singleChar
		{
			get
			{
				return singleCharField;
			}
			set
			{
				singleCharField = value;
			}
		}

		[XmlAttribute]
		public string escapeChar
		{
			get
			{
				return escapeCharField;
			}
			set
			{
				escapeCharField = value;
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
