/*
 * Pairs a title with an abstract text as a licensed model whose two elements are qualified in the
 * mapcontext namespace. An instance can be built empty and filled through the properties, or
 * filled at once through the two-argument constructor.
 */
namespace DescriptionModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Description", Namespace="http://tempuri.org/mapcontext")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Description {
        
        private string m_Title;
        
        private string m_Abstract;
        
        /// <summary>
        /// The license check runs once, before the first instance is made or any static member is
        /// used. A refused license throws here, and every later use of the type then fails.
        /// </summary>
        static Description() {
            System.ComponentModel.LicenseManager.Validate(typeof(Description));
        }
        
        /// <summary>
        /// Leaves both Title and Abstract null.
        /// </summary>
        internal Description() {
        }
        
        /// <summary>
        /// Stores both arguments as given, null included; neither string is trimmed or checked.
        /// </summary>
        internal Description(string title, string abstractText) {
            this.m_Title = title;
            this.m_Abstract = abstractText;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Title", IsNullable=false, Form=XmlSchemaForm.Qualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Title {
            get {
                return this.m_Title;
            }
            set {
                this.m_Title = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Abstract", IsNullable=false, Form=XmlSchemaForm.Qualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Abstract {
            get {
                return this.m_Abstract;
            }
            set {
                this.m_Abstract = value;
            }
        }
    }
}
