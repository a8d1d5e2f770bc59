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
	public class TopoPointType : AbstractTopologyType
	{

		private DirectedNodePropertyType directedNodeField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopoPointType()
		{
			this.directedNodeField = new DirectedNodePropertyType();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopoPointType()
		{
			LicenseManager.Validate(typeof(TopoPointType));
		}

		public DirectedNodePropertyType directedNode
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.directedNodeField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.directedNodeField = value;
			}
		}
	}
}
