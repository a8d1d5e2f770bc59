/*
 * Carries one arbitrary XML element in the mapcontext namespace, read and written through
 * GetAnyElement and SetAnyElement. The unnamed XmlAnyElement attribute matches an element of any
 * name. The value is kept as an unparsed XmlElement and is null until set.
 */
namespace ExtensionModel {
    using System.Xml.Serialization;
    using System.Xml;
    using System;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Extension", Namespace="http://tempuri.org/mapcontext")]
    internal class Extension {
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        private System.Xml.XmlElement m_AnyElement;
        
        static Extension() {
            System.ComponentModel.LicenseManager.Validate(typeof(Extension));
        }
        
        internal System.Xml.XmlElement GetAnyElement() {
            return this.m_AnyElement;
        }
        
        internal void SetAnyElement(System.Xml.XmlElement value) {
            this.m_AnyElement = value;
        }
    }
}
