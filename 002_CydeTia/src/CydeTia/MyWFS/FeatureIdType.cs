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
	public class FeatureIdType : AbstractIdType
	{
		private string fidField;

		[XmlAttribute(DataType = "ID")]
		public string fid
		{
			get
			{
				return fidField;
			}
			set
			{
				fidField = value;
			}
		}
	}
}
