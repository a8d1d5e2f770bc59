/*
 * Models an SLD NamedLayer: a name, an optional description, feature-type constraints, and any
 * number of named or user-defined styles. It also holds NamedStyle, which names a single style.
 * Each optional member has a Specified flag that the setter raises and that the getter also raises
 * when it lazily creates an empty object or list. So reading NamedStyles or UserStyles just to
 * count or append both allocates the list and marks it present. Both classes validate their
 * license in a static constructor before first use.
 */
namespace SldLayerTypes {
    using System.Xml.Serialization;
    using System.Xml;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="NamedLayer", Namespace="http://www.opengis.net/sld")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class NamedLayer {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LayerFeatureConstraintsSpecified;
        
        private string nameField;
        
        private MapContext.Description.Description2 descriptionField;
        
        /// <summary>
        /// Declared as a LayerFeatureConstraints wrapper element holding FeatureTypeConstraint
        /// items, unlike the two style lists below.
        /// </summary>
        private System.Collections.Generic.List<Sld.FeatureTypes.FeatureTypeConstraint> layerFeatureConstraintsField;
        
        /// <summary>
        /// The style lists carry XmlElementAttribute on a List, so each item is declared as its own
        /// repeated NamedStyle or UserStyle element with no enclosing wrapper.
        /// </summary>
        private System.Collections.Generic.List<SldStyleTypes.NamedStyle> namedStyleField;
        
        private System.Collections.Generic.List<Sld.Styles.UserStyle> userStyleField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool NamedStyleSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool UserStyleSpecified;

        static NamedLayer() {
            System.ComponentModel.LicenseManager.Validate(typeof(NamedLayer));
        }

        /// <summary>
        /// Name has no Specified flag; null means the element is absent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal MapContext.Description.Description2 Description {
            get {
                if ((this.descriptionField == null)) {
                    this.descriptionField = new MapContext.Description.Description2();
                    this.DescriptionSpecified = true;
                }
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.DescriptionSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute("LayerFeatureConstraints", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("FeatureTypeConstraint", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        internal System.Collections.Generic.List<Sld.FeatureTypes.FeatureTypeConstraint> LayerFeatureConstraints {
            get {
                // The empty list created here is flagged present, so the flag can say present
                // while Count is 0.
                if ((this.layerFeatureConstraintsField == null)) {
                    this.layerFeatureConstraintsField = new System.Collections.Generic.List<Sld.FeatureTypes.FeatureTypeConstraint>();
                    this.LayerFeatureConstraintsSpecified = true;
                }
                return this.layerFeatureConstraintsField;
            }
            set {
                this.layerFeatureConstraintsField = value;
                this.LayerFeatureConstraintsSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NamedStyle", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<SldStyleTypes.NamedStyle> NamedStyles {
            get {
                // Example: on a fresh layer, layer.NamedStyles.Add(new NamedStyle("x")) first
                // creates the list and raises NamedStyleSpecified, then holds 1 item. Reading
                // layer.NamedStyles.Count alone gives 0 but still raises the flag.
                if ((this.namedStyleField == null)) {
                    this.namedStyleField = new System.Collections.Generic.List<SldStyleTypes.NamedStyle>();
                    this.NamedStyleSpecified = true;
                }
                return this.namedStyleField;
            }
            set {
                this.namedStyleField = value;
                this.NamedStyleSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("UserStyle", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<Sld.Styles.UserStyle> UserStyles {
            get {
                if ((this.userStyleField == null)) {
                    this.userStyleField = new System.Collections.Generic.List<Sld.Styles.UserStyle>();
                    this.UserStyleSpecified = true;
                }
                return this.userStyleField;
            }
            // Assigning null raises the flag too, and the next read replaces the null with a new
            // empty list.
            set {
                this.userStyleField = value;
                this.UserStyleSpecified = true;
            }
        }
    }
}

namespace SldStyleTypes {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="NamedStyle", Namespace="http://www.opengis.net/sld")]
    internal class NamedStyle {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionSpecified;
        
        private string nameField;
        
        private MapContext.Description.Description2 descriptionField;
        
        internal NamedStyle() {
        }
        
        /// <summary>
        /// Writes the backing field directly, so this matches setting Name after the parameterless
        /// constructor; null is accepted.
        /// </summary>
        internal NamedStyle(string Name) {
            this.nameField = Name;
        }
        
        static NamedStyle() {
            System.ComponentModel.LicenseManager.Validate(typeof(NamedStyle));
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <summary>
        /// Unlike NamedLayer.Description, this attribute names the Description2 type explicitly;
        /// the lazy creation and flag handling are the same.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContext.Description.Description2), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal MapContext.Description.Description2 Description {
            get {
                if ((this.descriptionField == null)) {
                    this.descriptionField = new MapContext.Description.Description2();
                    this.DescriptionSpecified = true;
                }
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.DescriptionSpecified = true;
            }
        }
    }
}
