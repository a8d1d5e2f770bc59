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
    [XmlType(AnonymousType = true, Namespace = "http://www.opengis.net/ows")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class HTTP
    {
        
        private RequestMethodType[] itemsField;
        
        private ItemsChoiceType14[] itemsElementNameField;

        public HTTP()
        {
        }

        [System.Xml.Serialization.XmlElementAttribute("Get", typeof(RequestMethodType))]
        [System.Xml.Serialization.XmlElementAttribute("Post", typeof(RequestMethodType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public RequestMethodType[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public ItemsChoiceType14[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        static HTTP()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(HTTP));
        }
    }
}
