using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
namespace CydeTia.MyWFS
{

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/wfs")]
    [System.Xml.Serialization.XmlRootAttribute("Insert", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    public class InsertElementType
    {
        private System.Collections.Generic.List<AbstractFeatureType> itemsField;

        private IdentifierGenerationOptionType idgenField;

        private string handleField;

        private string inputFormatField;

        private string srsNameField;

        [System.Xml.Serialization.XmlElementAttribute("_Feature", Namespace = "http://www.opengis.net/gml")]
        public System.Collections.Generic.List<AbstractFeatureType> _Feature
        {
            get { return this.itemsField; }
            set { this.itemsField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(IdentifierGenerationOptionType.GenerateNew)]
        public IdentifierGenerationOptionType idgen
        {
            get { return this.idgenField; }
            set { this.idgenField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string handle
        {
            get { return this.handleField; }
            set { this.handleField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("text/xml; subtype=gml/3.1.1")]
        public string inputFormat
        {
            get { return this.inputFormatField; }
            set { this.inputFormatField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI")]
        public string srsName
        {
            get { return this.srsNameField; }
            set { this.srsNameField = value; }
        }

        public InsertElementType()
        {
            this.itemsField = new System.Collections.Generic.List<AbstractFeatureType>();
            this.idgenField = IdentifierGenerationOptionType.GenerateNew;
            this.inputFormatField = Localization.StringResources.GetString2(40066);
        }
    }
}
