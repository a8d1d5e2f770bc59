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
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.opengis.net/ows")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class AddressType
    {
        
        private System.Collections.Generic.List<string> deliveryPointField;
        
        private string cityField;
        
        private string administrativeAreaField;
        
        private string postalCodeField;
        
        private string countryField;
        
        private System.Collections.Generic.List<string> electronicMailAddressField;

        public AddressType()
        {
            this.electronicMailAddressField = new System.Collections.Generic.List<string>();
            this.deliveryPointField = new System.Collections.Generic.List<string>();
        }

        [System.Xml.Serialization.XmlElementAttribute("DeliveryPoint")]
        public System.Collections.Generic.List<string> DeliveryPoint
        {
            get
            {
                return this.deliveryPointField;
            }
            set
            {
                this.deliveryPointField = value;
            }
        }

        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        public string AdministrativeArea
        {
            get
            {
                return this.administrativeAreaField;
            }
            set
            {
                this.administrativeAreaField = value;
            }
        }

        public string PostalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }

        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ElectronicMailAddress")]
        public System.Collections.Generic.List<string> ElectronicMailAddress
        {
            get
            {
                return this.electronicMailAddressField;
            }
            set
            {
                this.electronicMailAddressField = value;
            }
        }

        static AddressType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(AddressType));
        }
    }
}
