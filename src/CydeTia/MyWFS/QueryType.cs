// Part of the generated WFS 1.1 / GML 3.1.1 / OWS 1.0 / Filter 1.1 model (xsd.exe output) that the first commit lacks;
// written from its users in the rest of the model: only the members they use.

namespace CydeTia.MyWFS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
    public partial class QueryType
    {
        private System.Collections.Generic.List<System.Xml.XmlQualifiedName> typeNameField;

        private System.Collections.Generic.List<string> propertyNameField;

        private UnaryLogicOpType filterField;

        public QueryType()
        {
            this.typeNameField = new System.Collections.Generic.List<System.Xml.XmlQualifiedName>();
        }

        [System.Xml.Serialization.XmlElementAttribute("PropertyName")]
        public System.Collections.Generic.List<string> PropertyName
        {
            get
            {
                return this.propertyNameField;
            }
            set
            {
                this.propertyNameField = value;
            }
        }

        // ogc:Filter holds one operator, as ogc:Not does: read with Not's type.
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.opengis.net/ogc")]
        public UnaryLogicOpType Filter
        {
            get
            {
                return this.filterField;
            }
            set
            {
                this.filterField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Collections.Generic.List<System.Xml.XmlQualifiedName> typeName
        {
            get
            {
                return this.typeNameField;
            }
            set
            {
                this.typeNameField = value;
            }
        }
    }
}
