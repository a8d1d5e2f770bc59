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
	public class CategoryExtentType : CodeOrNullListType
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CategoryExtentType()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CategoryExtentType()
		{
			LicenseManager.Validate(typeof(CategoryExtentType));
		}
	}
}
