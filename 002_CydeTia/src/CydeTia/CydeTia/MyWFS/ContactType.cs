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
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.opengis.net/ows")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DebuggerStepThrough]
    public class ContactType
    {
        
        private TelephoneType phoneField;
        
        private AddressType addressField;
        
        private OnlineResourceType onlineResourceField;
        
        private string hoursOfServiceField;
        
        private string contactInstructionsField;

        public ContactType()
        {
            this.onlineResourceField = new OnlineResourceType();
            this.addressField = new AddressType();
            this.phoneField = new TelephoneType();
        }

        public TelephoneType Phone
        {
            get
            {
                return this.phoneField;
            }
            set
            {
                this.phoneField = value;
            }
        }

        public AddressType Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        public OnlineResourceType OnlineResource
        {
            get
            {
                return this.onlineResourceField;
            }
            set
            {
                this.onlineResourceField = value;
            }
        }

        public string HoursOfService
        {
            get
            {
                return this.hoursOfServiceField;
            }
            set
            {
                this.hoursOfServiceField = value;
            }
        }

        public string ContactInstructions
        {
            get
            {
                return this.contactInstructionsField;
            }
            set
            {
                this.contactInstructionsField = value;
            }
        }

        static ContactType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(ContactType));
        }
    }
}
