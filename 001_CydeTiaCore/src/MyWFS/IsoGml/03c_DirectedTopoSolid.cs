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
	[DesignerCategoryAttribute("code")]
	[DebuggerStepThroughAttribute()]
	public class DirectedTopoSolidPropertyType
	{

		private TopoSolidType topoSolidField;

		private SignType orientationField;

		private string remoteSchemaField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DirectedTopoSolidPropertyType()
		{
			topoSolidField = new TopoSolidType();
			orientationField = SignType.Item1;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static DirectedTopoSolidPropertyType()
		{
			LicenseManager.Validate(typeof(DirectedTopoSolidPropertyType));
		}
		public TopoSolidType TopoSolid
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.topoSolidField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.topoSolidField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(SignType.Item1)]
		public SignType orientation
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.orientationField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.orientationField = value;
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
