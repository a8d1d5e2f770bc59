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
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(CategoryExtentType))]
	[System.ComponentModel.LicenseProviderAttribute(typeof(LicensingSupport.GmlLicenseProvider))]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	public class CodeOrNullListType
	{

		private string codeSpaceField;

		private System.Collections.Generic.List<string> textField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CodeOrNullListType()
		{
			this.textField = new System.Collections.Generic.List<string>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CodeOrNullListType()
		{
			LicenseManager.Validate(typeof(CodeOrNullListType));
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
		public string codeSpace
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.codeSpaceField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.codeSpaceField = value;
			}
		}

		[System.Xml.Serialization.XmlTextAttribute()]
		public System.Collections.Generic.List<string> Text
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.textField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.textField = value;
			}
		}
	}
}
