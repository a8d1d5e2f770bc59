/*
 * Wraps one expression string as a licensed model in the ogc namespace. An instance is built
 * either empty or with the expression passed to the constructor.
 */
namespace ElseFilterModel {
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ElseFilter", Namespace="http://www.opengis.net/ogc")]
    internal class ElseFilter {
        
        private string m_Expression;
        
        /// <summary>
        /// Runs the license check once, before the type is first used; a refused license throws
        /// here.
        /// </summary>
        static ElseFilter() {
            System.ComponentModel.LicenseManager.Validate(typeof(ElseFilter));
        }
        
        internal ElseFilter() {
        }
        
        /// <summary>
        /// Stores the argument unchanged. Passing null gives the same state as the parameterless
        /// constructor.
        /// </summary>
        internal ElseFilter(string expression) {
            this.m_Expression = expression;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Expression", IsNullable=false, Form=XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        internal string Expression {
            get {
                return this.m_Expression;
            }
            set {
                this.m_Expression = value;
            }
        }
    }
}
