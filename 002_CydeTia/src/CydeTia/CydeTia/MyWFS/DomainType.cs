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
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://www.opengis.net/ows")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class DomainType
    {
        
        private System.Collections.Generic.List<string> valueField;
        
        private System.Collections.Generic.List<MetadataType> metadataField;
        
        private string nameField;

        public DomainType()
        {
            this.metadataField = new System.Collections.Generic.List<MetadataType>();
            this.valueField = new System.Collections.Generic.List<string>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Value")]
        public System.Collections.Generic.List<string> Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Metadata")]
        public System.Collections.Generic.List<MetadataType> Metadata
        {
            get
            {
                return this.metadataField;
            }
            set
            {
                this.metadataField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        static DomainType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(DomainType));
        }
    }
}
