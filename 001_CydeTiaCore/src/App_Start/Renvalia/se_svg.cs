/*
 * Models a stroke from the se namespace for XML serialization: an optional graphic fill, an
 * optional graphic stroke and a list of SvgParameter name/value entries. Each reference member is
 * created on first read. Both that read and a direct assignment raise the member's flag, so the
 * flags record touched members rather than changed values. Loading the type runs a license check
 * first.
 */
namespace StrokeModel
{
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Stroke", Namespace="http://www.opengis.net/se")]
    internal class Stroke {

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicFillModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicStrokeModified;

        private SeGraphicFill.GraphicFill graphicFillField;

        private SeGraphicStroke.GraphicStroke graphicStrokeField;

        private System.Collections.Generic.List<SvgParameterModel.SvgParameter> svgParameterField;

        /// <summary>
        /// Plays the role of a Modified flag for the SvgParameters list. Both the setter and the
        /// first read raise it, even if the list stays empty.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SvgParameterSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphicFill.GraphicFill), ElementName="GraphicFill", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphicFill.GraphicFill GraphicFill {
            get {
                // A fresh Stroke never returns null here, because the first read builds an empty
                // GraphicFill and marks it modified.
                if (this.graphicFillField == null) {
                    this.graphicFillField = new SeGraphicFill.GraphicFill();
                    this.GraphicFillModified = true;
                }
                return this.graphicFillField;
            }
            set {
                this.graphicFillField = value;
                this.GraphicFillModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphicStroke.GraphicStroke), ElementName="GraphicStroke", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphicStroke.GraphicStroke GraphicStroke {
            get {
                if (this.graphicStrokeField == null) {
                    this.graphicStrokeField = new SeGraphicStroke.GraphicStroke();
                    this.GraphicStrokeModified = true;
                }
                return this.graphicStrokeField;
            }
            set {
                this.graphicStrokeField = value;
                this.GraphicStrokeModified = true;
            }
        }

        /// <summary>
        /// Declared with XmlElement rather than XmlArray, so each entry is written as its own
        /// SvgParameter sibling element with no wrapper around the list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SvgParameterModel.SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SvgParameterModel.SvgParameter> SvgParameters {
            get {
                if (this.svgParameterField == null) {
                    // Reading creates an empty list, so callers can Add directly. An empty list
                    // produces no SvgParameter elements.
                    this.svgParameterField = new System.Collections.Generic.List<SvgParameterModel.SvgParameter>();
                    this.SvgParameterSpecified = true;
                }
                return this.svgParameterField;
            }
            set {
                this.svgParameterField = value;
                this.SvgParameterSpecified = true;
            }
        }

        /// <summary>
        /// A failed license check throws from the type initializer, after which every use of Stroke
        /// fails with TypeInitializationException.
        /// </summary>
        static Stroke() {
            System.ComponentModel.LicenseManager.Validate(typeof(Stroke));
        }
    }
}
