using System;
using System.Collections.Generic;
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
	public class TopoVolumeType : AbstractTopologyType
	{

		private System.Collections.Generic.List<DirectedTopoSolidPropertyType> directedTopoSolidField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopoVolumeType()
		{
			this.directedTopoSolidField = new System.Collections.Generic.List<DirectedTopoSolidPropertyType>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopoVolumeType()
		{
			LicenseManager.Validate(typeof(TopoVolumeType));
		}
		[System.Xml.Serialization.XmlElementAttribute("directedTopoSolid")]
		public System.Collections.Generic.List<DirectedTopoSolidPropertyType> directedTopoSolid
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.directedTopoSolidField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.directedTopoSolidField = value;
			}
		}
	}
}
