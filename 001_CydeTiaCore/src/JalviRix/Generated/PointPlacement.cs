/*
 * Describes point placement as an anchor point, a displacement and a rotation, each optional and
 * tracked by its own Specified flag. AnchorPoint and Displacement are created empty and flagged on
 * the first read that finds them null. Rotation, a double, is flagged only by its setter. A static
 * constructor runs a license check before the type is first used.
 */
namespace SePlacementTypes {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PointPlacement", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class PointPlacement {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool AnchorPointSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DisplacementSpecified;
        
        private AnchorPointModel.AnchorPoint anchorPointField;
        
        private Se.Displacement.Displacement2 displacementField;
        
        /// <summary>
        /// Defaults to 0.0; RotationSpecified is what tells an explicit rotation of 0 from none at
        /// all.
        /// </summary>
        private double rotationField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool RotationSpecified;
        
        static PointPlacement() {
            System.ComponentModel.LicenseManager.Validate(typeof(PointPlacement));
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AnchorPoint", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal AnchorPointModel.AnchorPoint AnchorPoint {
            get {
                // Reading AnchorPoint on a fresh placement creates a default AnchorPoint and marks
                // it present, so test AnchorPointSpecified rather than the property to check
                // presence.
                if ((this.anchorPointField == null)) {
                    this.anchorPointField = new AnchorPointModel.AnchorPoint();
                    this.AnchorPointSpecified = true;
                }
                return this.anchorPointField;
            }
            set {
                this.anchorPointField = value;
                this.AnchorPointSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Displacement", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Se.Displacement.Displacement2 Displacement {
            get {
                if ((this.displacementField == null)) {
                    this.displacementField = new Se.Displacement.Displacement2();
                    this.DisplacementSpecified = true;
                }
                return this.displacementField;
            }
            set {
                this.displacementField = value;
                this.DisplacementSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Rotation", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Rotation {
            get {
                return this.rotationField;
            }
            set {
                // Any assignment, including 0 or NaN, raises RotationSpecified; no range is
                // checked.
                this.rotationField = value;
                this.RotationSpecified = true;
            }
        }
    }
}
