/*
 * Describes a contrast enhancement in the se namespace. Normalize and Histogram carry raw
 * XmlElement content matched by name, and GammaValue carries a double. Each member has a Specified
 * flag that is kept out of the XML. The Normalize and GammaValue setters raise their flags on any
 * assignment.
 */
namespace ContrastModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ContrastEnhancement", Namespace="http://www.opengis.net/se")]
    internal class ContrastEnhancement {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool normalizeSpecified;
        
        private System.Xml.XmlElement m_Normalize;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool histogramSpecified;
        
        private System.Xml.XmlElement m_Histogram;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool gammaValueSpecified;
        
        private double m_GammaValue;
        
        static ContrastEnhancement() {
            System.ComponentModel.LicenseManager.Validate(typeof(ContrastEnhancement));
        }
        
        /// <summary>
        /// XmlAnyElement with a name and namespace matches only an element named Normalize in the
        /// se namespace, and keeps it as an unparsed XmlElement.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute(Name="Normalize", Namespace="http://www.opengis.net/se")]
        internal System.Xml.XmlElement Normalize {
            get {
                return this.m_Normalize;
            }
            set {
                this.m_Normalize = value;
                // The flag is raised even when null is assigned, so after Normalize = null the
                // member still counts as specified.
                this.normalizeSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Name="Histogram", Namespace="http://www.opengis.net/se")]
        internal System.Xml.XmlElement Histogram {
            get {
                return this.m_Histogram;
            }
            set {
                this.m_Histogram = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="GammaValue", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double GammaValue {
            get {
                return this.m_GammaValue;
            }
            set {
                this.m_GammaValue = value;
                // Lets an explicit gamma of 0 be told apart from the default 0 of an unset field.
                this.gammaValueSpecified = true;
            }
        }
    }
}
