/*
 * Holds one party's contact details as a licensed model for XML serialization: an address, three
 * strings for telephone, fax and mail, a position string, and a primary contact person. The static
 * constructor runs the license check once, before the type is first used. Address and
 * PersonPrimary create their child object on first read, so callers can set fields on them without
 * building them first.
 */
namespace ContactModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using AddressModel;
    using ContactPersonModel;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ContactInformation", Namespace="http://tempuri.org/mapcontext")]
    internal class ContactInformation {
        private ContactAddress m_Address;
        private string m_VoiceTelephone;
        private string m_FacsimileTelephone;
        private string m_ElectronicMailAddress;
        private string m_Position;
        private PrimaryContactPerson m_PersonPrimary;
        
        /// <summary>
        /// LicenseManager.Validate throws if no license is granted. Because the call runs in the
        /// type initializer, that failure surfaces as a TypeInitializationException, and the type
        /// stays unusable for the rest of the application domain.
        /// </summary>
        static ContactInformation() {
            System.ComponentModel.LicenseManager.Validate(typeof(ContactInformation));
        }
        
        /// <summary>
        /// Unqualified form leaves the mapcontext namespace off this local element, unlike the
        /// qualified elements in Description.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(ContactAddress), ElementName="ContactAddress", IsNullable=false, Form=XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal ContactAddress Address {
            get {
                // A null field is replaced with a new, empty ContactAddress, which is stored and
                // returned, so a read never yields null. After Address = null, the next read
                // returns a fresh, empty instance rather than null.
                return this.m_Address = this.m_Address == null ? new ContactAddress() : this.m_Address;
            }
            set {
                this.m_Address = value;
            }
        }
        
        /// <summary>
        /// IsNullable=false declares that a null string is left out of the XML rather than written
        /// as a nil element. The same holds for the other string properties here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactVoiceTelephone", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string VoiceTelephone {
            get {
                return this.m_VoiceTelephone;
            }
            set {
                this.m_VoiceTelephone = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactFacsimileTelephone", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string FacsimileTelephone {
            get {
                return this.m_FacsimileTelephone;
            }
            set {
                this.m_FacsimileTelephone = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactElectronicMailAddress", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string ElectronicMailAddress {
            get {
                return this.m_ElectronicMailAddress;
            }
            set {
                this.m_ElectronicMailAddress = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactPosition", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Position {
            get {
                return this.m_Position;
            }
            set {
                this.m_Position = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(PrimaryContactPerson), ElementName="ContactPersonPrimary", IsNullable=false, Form=XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal PrimaryContactPerson PersonPrimary {
            get {
                // PersonPrimary follows the same lazy pattern as Address. The first read of a null
                // field stores a new PrimaryContactPerson, so PersonPrimary.Person = ... works
                // without creating the person first.
                return this.m_PersonPrimary = this.m_PersonPrimary == null ? new PrimaryContactPerson() : this.m_PersonPrimary;
            }
            set {
                this.m_PersonPrimary = value;
            }
        }
    }
}
