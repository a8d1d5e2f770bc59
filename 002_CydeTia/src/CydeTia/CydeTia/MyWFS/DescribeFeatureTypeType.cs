using System.Xml.Serialization;
using System;
using System.Diagnostics;
using System.Xml;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace CydeTia.MyWFS
{
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [Serializable]
    [XmlRoot("DescribeFeatureType", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    [XmlType(Namespace = "http://www.opengis.net/wfs")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class DescribeFeatureTypeType : BaseRequestType
    {
        
        private System.Collections.Generic.List<System.Xml.XmlQualifiedName> typeNameField;
        
        private string outputFormatField;

        public DescribeFeatureTypeType()
        {
            this.typeNameField = new System.Collections.Generic.List<System.Xml.XmlQualifiedName>();
            this.outputFormatField = Localization.StringResources.GetString2(40066);
        }

        [System.Xml.Serialization.XmlElementAttribute("TypeName")]
        public System.Collections.Generic.List<System.Xml.XmlQualifiedName> TypeName
        {
            get
            {
                return this.typeNameField;
            }
            set
            {
                this.typeNameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute("text/xml; subtype=gml/3.1.1")]
        public string outputFormat
        {
            get
            {
                return this.outputFormatField;
            }
            set
            {
                this.outputFormatField = value;
            }
        }

        static DescribeFeatureTypeType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(DescribeFeatureTypeType));
        }
    }
}
