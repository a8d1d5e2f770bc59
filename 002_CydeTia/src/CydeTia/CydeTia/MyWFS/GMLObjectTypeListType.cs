using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace CydeTia.MyWFS
{
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [Serializable]
    [XmlType(Namespace = "http://www.opengis.net/wfs")]
    [DebuggerStepThrough]
    [XmlRoot("ServesGMLObjectTypeList", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    [DesignerCategory("code")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class GMLObjectTypeListType
    {
        
        private System.Collections.Generic.List<GMLObjectTypeType> gMLObjectTypeField;

        public GMLObjectTypeListType()
        {
            this.gMLObjectTypeField = new System.Collections.Generic.List<GMLObjectTypeType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("GMLObjectType")]
        public System.Collections.Generic.List<GMLObjectTypeType> GMLObjectType
        {
            get
            {
                return this.gMLObjectTypeField;
            }
            set
            {
                this.gMLObjectTypeField = value;
            }
        }

        static GMLObjectTypeListType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(GMLObjectTypeListType));
        }
    }
}
