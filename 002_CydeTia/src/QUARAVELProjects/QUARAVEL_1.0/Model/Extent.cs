/*
 * Holds a name and a value, both plain strings, as a licensed model whose elements are qualified
 * in the sld namespace. Nothing is parsed or checked: both values start null and are stored and
 * returned as given.
 */
namespace ExtentModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Extent", Namespace="http://www.opengis.net/sld")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Extent {
        
        private string m_Name;
        
        private string m_Value;
        
        /// <summary>
        /// The license check runs once per application domain, before the type is first used. If it
        /// throws, every later use of Extent fails too.
        /// </summary>
        static Extent() {
            System.ComponentModel.LicenseManager.Validate(typeof(Extent));
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Value", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal string Value {
            get {
                return this.m_Value;
            }
            set {
                this.m_Value = value;
            }
        }
    }
}
