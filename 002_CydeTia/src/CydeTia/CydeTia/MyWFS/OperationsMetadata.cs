using System.Xml.Serialization;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
namespace CydeTia.MyWFS
{
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.opengis.net/ows")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class OperationsMetadata
    {
        private System.Collections.Generic.List<Operation> operationField;
        private System.Collections.Generic.List<DomainType> parameterField;
        private System.Collections.Generic.List<DomainType> constraintField;
        private object extendedCapabilitiesField;

        public OperationsMetadata()
        {
            this.constraintField = new System.Collections.Generic.List<DomainType>();
            this.parameterField = new System.Collections.Generic.List<DomainType>();
            this.operationField = new System.Collections.Generic.List<Operation>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Operation")]
        public System.Collections.Generic.List<Operation> Operation
        {
            get
            {
                return this.operationField;
            }
            set
            {
                this.operationField = value;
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

        public object ExtendedCapabilities
        {
            get
            {
                return this.extendedCapabilitiesField;
            }
            set
            {
                this.extendedCapabilitiesField = value;
            }
        }

        static OperationsMetadata()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(OperationsMetadata));
        }
    }
}
