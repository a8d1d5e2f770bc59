// Part of the generated WFS 1.1 / GML 3.1.1 / OWS 1.0 / Filter 1.1 model (xsd.exe output) that the first commit lacks;
// written from its users in the rest of the model: only the members they use.

namespace CydeTia.MyWFS
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/ogc")]
    public partial class PropertyNameType : ExpressionType
    {
        private string[] textField;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text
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
