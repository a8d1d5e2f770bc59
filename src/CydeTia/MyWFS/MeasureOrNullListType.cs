// Part of the generated WFS 1.1 / GML 3.1.1 / OWS 1.0 / Filter 1.1 model (xsd.exe output) that the first commit lacks;
// written from its users in the rest of the model: only the members they use.

namespace CydeTia.MyWFS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QuantityExtentType))]
    public partial class MeasureOrNullListType
    {
        private string uomField;

        private System.Collections.Generic.List<string> textField;

        public MeasureOrNullListType()
        {
            this.textField = new System.Collections.Generic.List<string>();
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string uom
        {
            get
            {
                return this.uomField;
            }
            set
            {
                this.uomField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public System.Collections.Generic.List<string> Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }
    }
}
