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
	public class TopoSolidType : AbstractTopoPrimitiveType
	{

		private System.Collections.Generic.List<DirectedFacePropertyType> directedFaceField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopoSolidType()
		{
			this.directedFaceField = new System.Collections.Generic.List<DirectedFacePropertyType>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopoSolidType()
		{
			LicenseManager.Validate(typeof(TopoSolidType));
		}
		[System.Xml.Serialization.XmlElementAttribute("directedFace")]
		public System.Collections.Generic.List<DirectedFacePropertyType> directedFace
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.directedFaceField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.directedFaceField = value;
			}
		}
	}
}
