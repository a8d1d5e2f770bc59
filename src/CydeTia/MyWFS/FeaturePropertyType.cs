// Part of the generated WFS 1.1 / GML 3.1.1 / OWS 1.0 / Filter 1.1 model (xsd.exe output) that the first commit lacks;
// written from its users in the rest of the model: only the members they use.

namespace CydeTia.MyWFS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public partial class FeaturePropertyType
    {
        private AbstractFeatureType featureField;

        private string remoteSchemaField;

        private System.Xml.XmlElement anyField;

        public AbstractFeatureType _Feature
        {
            get
            {
                return this.featureField;
            }
            set
            {
                this.featureField = value;
            }
        }

        // a feature of a layer's own type (DescribeFeatureType's schema)
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string remoteSchema
        {
            get
            {
                return this.remoteSchemaField;
            }
            set
            {
                this.remoteSchemaField = value;
            }
        }
    }
}
