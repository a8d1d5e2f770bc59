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
	public class TopoCurveType : AbstractTopologyType
	{

		private System.Collections.Generic.List<DirectedEdgePropertyType> directedEdgeField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopoCurveType()
		{
			this.directedEdgeField = new System.Collections.Generic.List<DirectedEdgePropertyType>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopoCurveType()
		{
			LicenseManager.Validate(typeof(TopoCurveType));
		}
		[System.Xml.Serialization.XmlElementAttribute("directedEdge")]
		public System.Collections.Generic.List<DirectedEdgePropertyType> directedEdge
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.directedEdgeField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.directedEdgeField = value;
			}
		}
	}
}
