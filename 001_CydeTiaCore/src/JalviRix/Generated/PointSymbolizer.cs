/*
 * Extends BaseSymbolizer with Graphic and Geometry elements, each with lazy creation and a
 * Specified flag. Reading either property on a new instance creates an empty object and marks it
 * present. The static constructor's license check runs before first use.
 */
namespace SeSymbolizerTypes {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PointSymbolizer", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class PointSymbolizer : SymbolizerModel.BaseSymbolizer {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GeometrySpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicSpecified;
        
        private OgcGeometry.OgcGeometryFilter geometryField;
        
        private SeGraphic.Graphic graphicField;
        
        static PointSymbolizer() {
            System.ComponentModel.LicenseManager.Validate(typeof(PointSymbolizer));
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Graphic", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphic.Graphic Graphic {
            get {
                // Code that only inspects Graphic still creates an empty one here and leaves
                // GraphicSpecified true.
                if ((this.graphicField == null)) {
                    this.graphicField = new SeGraphic.Graphic();
                    this.GraphicSpecified = true;
                }
                return this.graphicField;
            }
            set {
                this.graphicField = value;
                this.GraphicSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Geometry", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OgcGeometry.OgcGeometryFilter Geometry {
            get {
                if ((this.geometryField == null)) {
                    this.geometryField = new OgcGeometry.OgcGeometryFilter();
                    this.GeometrySpecified = true;
                }
                return this.geometryField;
            }
            set {
                // Assigning null raises GeometrySpecified as well, and a later read replaces the
                // null with a new empty filter.
                this.geometryField = value;
                this.GeometrySpecified = true;
            }
        }
    }
}
