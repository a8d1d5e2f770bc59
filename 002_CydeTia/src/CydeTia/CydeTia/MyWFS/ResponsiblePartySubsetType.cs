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
    [XmlType(Namespace = "http://www.opengis.net/ows")]
    [DebuggerStepThrough]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DesignerCategory("code")]
    public class ResponsiblePartySubsetType
    {
        
        private string individualNameField;
        
        private string positionNameField;
        
        private ContactType contactInfoField;
        
        private CodeType roleField;

        public ResponsiblePartySubsetType()
        {
            this.roleField = new CodeType();
            this.contactInfoField = new ContactType();
        }

        public string IndividualName
        {
            get
            {
                return this.individualNameField;
            }
            set
            {
                this.individualNameField = value;
            }
        }

        public string PositionName
        {
            get
            {
                return this.positionNameField;
            }
            set
            {
                this.positionNameField = value;
            }
        }

        public ContactType ContactInfo
        {
            get
            {
                return this.contactInfoField;
            }
            set
            {
                this.contactInfoField = value;
            }
        }

        public CodeType Role
        {
            get
            {
                return this.roleField;
            }
            set
            {
                this.roleField = value;
            }
        }

        static ResponsiblePartySubsetType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(ResponsiblePartySubsetType));
        }
    }
}
