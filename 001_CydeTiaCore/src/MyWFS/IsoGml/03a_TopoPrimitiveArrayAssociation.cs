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
	public class TopoPrimitiveArrayAssociationType
	{

		private System.Collections.Generic.List<AbstractTopoPrimitiveType> itemsField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TopoPrimitiveArrayAssociationType()
		{
			this.itemsField = new System.Collections.Generic.List<AbstractTopoPrimitiveType>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopoPrimitiveArrayAssociationType()
		{
			LicenseManager.Validate(typeof(TopoPrimitiveArrayAssociationType));
		}

		[System.Xml.Serialization.XmlElementAttribute("_TopoPrimitive")]
		public System.Collections.Generic.List<AbstractTopoPrimitiveType> Items
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.itemsField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.itemsField = value;
			}
		}
	}
}
