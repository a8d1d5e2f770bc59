using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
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
	public class GmlObjectIdType : AbstractIdType
	{
		private string idField;

		[XmlAttribute(DataType = "ID", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/gml")]
		public string id
		{
			get
			{
				return idField;
			}
			set
			{
				idField = value;
			}
		}
	}
}
