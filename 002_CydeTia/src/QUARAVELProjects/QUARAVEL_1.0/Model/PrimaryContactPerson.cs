/*
 * Holds a contact's person and organization strings as a licensed model. ContactInformation
 * reaches it through its PersonPrimary property, which creates one on first read. Both strings
 * start null and are stored as given.
 */
namespace ContactPersonModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ContactPersonPrimary", Namespace="http://tempuri.org/mapcontext")]
    internal class PrimaryContactPerson {
        
        private string m_Person;
        
        private string m_Organization;
        
        /// <summary>
        /// Validates the license once, before the first instance is made or any static member is
        /// used; a refusal throws and leaves the type unusable.
        /// </summary>
        static PrimaryContactPerson() {
            System.ComponentModel.LicenseManager.Validate(typeof(PrimaryContactPerson));
        }
        
        /// <summary>
        /// The element is named ContactPerson although the XML type is ContactPersonPrimary.
        /// Unqualified form leaves the mapcontext namespace off the element, as in
        /// ContactInformation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactPerson", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Person {
            get {
                return this.m_Person;
            }
            set {
                this.m_Person = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ContactOrganization", IsNullable=false, Form=XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Organization {
            get {
                return this.m_Organization;
            }
            set {
                this.m_Organization = value;
            }
        }
    }
}
