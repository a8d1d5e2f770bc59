/*
 * Stores an X and a Y offset in the se namespace, pairing each double with a flag that records
 * whether it was ever assigned. A double defaults to 0, so these flags are the only way to tell an
 * unset axis from one set to zero on purpose.
 */
namespace DisplacementModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Displacement", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Displacement {
        
        /// <summary>
        /// The flag is kept out of the XML. The X setter sets it to true and never resets it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool xSpecified;
        
        private double m_X;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ySpecified;
        
        private double m_Y;
        
        static Displacement() {
            System.ComponentModel.LicenseManager.Validate(typeof(Displacement));
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="DisplacementX", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double X {
            get {
                return this.m_X;
            }
            set {
                this.m_X = value;
                // The axis counts as given even when the value is 0. After X = 0, xSpecified is
                // true; on a new instance, X is 0 and xSpecified is false.
                this.xSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="DisplacementY", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Y {
            get {
                return this.m_Y;
            }
            set {
                this.m_Y = value;
                // Y follows the same rule as X, so ySpecified is raised by any assignment.
                this.ySpecified = true;
            }
        }
    }
}
