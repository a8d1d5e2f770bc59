/*
 * Describes one dimension as a set of XML attributes in the mapcontext namespace, under the XML
 * type name Dimension. It has five string attributes and three integers. The strings start null
 * and the integers start 0, and nothing validates or converts them. The multiple-values count is
 * reached through GetMultipleValues and SetMultipleValues rather than a property.
 */
namespace DimensionModel {
    using System.Xml.Serialization;
    using System;
    
    
    /// <summary>
    /// The XML type name is Dimension while the class is Dimension2, so schema-facing names show
    /// Dimension.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Dimension", Namespace="http://tempuri.org/mapcontext")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Dimension2 {
        
        private string m_Name;
        
        private string m_Units;
        
        private string m_UnitSymbol;
        
        private string m_UserValue;
        
        private string m_Default;
        
        /// <summary>
        /// This field holds the int behind GetMultipleValues and SetMultipleValues. Its attribute
        /// declares the name multipleValues.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="multipleValues", DataType="int")]
        private int m_MultipleValues;
        
        /// <summary>
        /// Stays 0 when never set. Unlike Displacement, no flag separates an unset value from an
        /// explicit 0; the same is true of m_Current.
        /// </summary>
        private int m_NearestValue;
        
        private int m_Current;
        
        /// <summary>
        /// Validates the license once, before the type is first used; if it throws, every later use
        /// of Dimension2 fails.
        /// </summary>
        static Dimension2() {
            System.ComponentModel.LicenseManager.Validate(typeof(Dimension2));
        }
        
        /// <summary>
        /// Declared as an XML attribute rather than an element, like the other mapped members of
        /// this class.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name", DataType="string")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="units", DataType="string")]
        internal string Units {
            get {
                return this.m_Units;
            }
            set {
                this.m_Units = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="unitSymbol", DataType="string")]
        internal string UnitSymbol {
            get {
                return this.m_UnitSymbol;
            }
            set {
                this.m_UnitSymbol = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="userValue", DataType="string")]
        internal string UserValue {
            get {
                return this.m_UserValue;
            }
            set {
                this.m_UserValue = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="default", DataType="string")]
        internal string Default {
            get {
                return this.m_Default;
            }
            set {
                this.m_Default = value;
            }
        }
        
        /// <summary>
        /// A plain accessor pair with no range check: any int, negatives included, is stored and
        /// returned unchanged.
        /// </summary>
        internal int GetMultipleValues() {
            return this.m_MultipleValues;
        }
        
        internal void SetMultipleValues(int value) {
            this.m_MultipleValues = value;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="nearestValue", DataType="int")]
        internal int NearestValue {
            get {
                return this.m_NearestValue;
            }
            set {
                this.m_NearestValue = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="current", DataType="int")]
        internal int Current {
            get {
                return this.m_Current;
            }
            set {
                this.m_Current = value;
            }
        }
    }
}
