using System.Xml.Serialization;
using System;
using System.Diagnostics;
using System.Xml;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace CydeTia.MyWFS
{
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [Serializable]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.opengis.net/ows")]
    [DebuggerStepThrough]
    public class DCP
    {
        
        private HTTP itemField;

        public DCP()
        {
            this.itemField = new HTTP();
        }

        [System.Xml.Serialization.XmlElementAttribute("HTTP")]
        public HTTP Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        static DCP()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(DCP));
        }
    }
}
