using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace CydeTia.MyWFS
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(LicensingSupport.GmlLicenseProvider))]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	public class ContainerPropertyType
	{

		private AbstractTopoPrimitiveType itemField;

		private string remoteSchemaField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ContainerPropertyType()
		{
			LicenseManager.Validate(typeof(ContainerPropertyType));
		}

        [System.Xml.Serialization.XmlElementAttribute("Face", typeof(FaceType))]
		[System.Xml.Serialization.XmlElementAttribute("TopoSolid", typeof(TopoSolidType))]
		public AbstractTopoPrimitiveType Item
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.itemField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.itemField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
		public string remoteSchema
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.remoteSchemaField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.remoteSchemaField = value;
			}
		}
	}
}
