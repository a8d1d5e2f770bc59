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
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ValueArrayType))]
	[System.ComponentModel.LicenseProviderAttribute(typeof(LicensingSupport.GmlLicenseProvider))]
	[DesignerCategoryAttribute("code")]
	[DebuggerStepThroughAttribute()]
	public class CompositeValueType : AbstractGMLType
	{

		private System.Collections.Generic.List<ValuePropertyType> valueComponentField;

		private ValueArrayPropertyType valueComponentsField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CompositeValueType()
		{
			this.valueComponentsField = new ValueArrayPropertyType();
			this.valueComponentField = new System.Collections.Generic.List<ValuePropertyType>();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CompositeValueType()
		{
			LicenseManager.Validate(typeof(CompositeValueType));
		}
		[System.Xml.Serialization.XmlElementAttribute("valueComponent")]
		public System.Collections.Generic.List<ValuePropertyType> valueComponent
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.valueComponentField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.valueComponentField = value;
			}
		}

		public ValueArrayPropertyType valueComponents
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.valueComponentsField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.valueComponentsField = value;
			}
		}
	}
}
