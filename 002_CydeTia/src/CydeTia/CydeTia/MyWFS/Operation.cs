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
    [XmlType(AnonymousType = true, Namespace = "http://www.opengis.net/ows")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DebuggerStepThrough]
    public class Operation
    {
        
        private System.Collections.Generic.List<DCP> dCPField;
        
        private System.Collections.Generic.List<DomainType> parameterField;
        
        private System.Collections.Generic.List<DomainType> constraintField;
        
        private System.Collections.Generic.List<MetadataType> metadataField;
        
        private string nameField;

        public Operation()
        {
            this.metadataField = new System.Collections.Generic.List<MetadataType>();
            this.constraintField = new System.Collections.Generic.List<DomainType>();
            this.parameterField = new System.Collections.Generic.List<DomainType>();
            this.dCPField = new System.Collections.Generic.List<DCP>();
        }

        [System.Xml.Serialization.XmlElementAttribute("DCP")]
        public System.Collections.Generic.List<DCP> DCP
        {
            get
            {
                return this.dCPField;
            }
            set
            {
                this.dCPField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Parameter")]
        public System.Collections.Generic.List<DomainType> Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Constraint")]
        public System.Collections.Generic.List<DomainType> Constraint
        {
            get
            {
                return this.constraintField;
            }
            set
            {
                this.constraintField = value;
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

        static Operation()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(Operation));
        }
    }
}
