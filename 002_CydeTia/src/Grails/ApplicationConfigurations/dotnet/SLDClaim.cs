/*
 * Declares XmlSerializer-mapped types for an SLD named layer and the SE pieces it can reach: a
 * named style, an xlink online resource, a point placement and a point symbolizer. A NamedLayer
 * holds a name, a description, feature-type constraints, and lists of named and user styles. Each
 * object or list property follows one pattern: the getter creates an empty default on first read
 * and raises an XmlIgnore flag, and the setter always raises that flag. Enum and double members
 * carry flags too, because their default values can't be told apart from assigned ones. Every
 * class validates its license in a static constructor before first use.
 */
#pragma warning disable 1591

namespace OpenGis.Sld.NamedLayers
{
    
    
    [System.Serializable]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="NamedLayer", Namespace="http://www.opengis.net/sld")]
    internal class NamedLayer {
        
        private string m_Name;
        
        /// <summary>
        /// Name has no flag and no lazy default; it stays null until set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool descriptionSet;
        
        private DescriptionModel.Description m_LayerDescription;
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal DescriptionModel.Description LayerDescription {
            get {
                // The first read of LayerDescription creates an empty Description and sets
                // descriptionSet, so merely inspecting it marks the description as present.
                if ((this.m_LayerDescription == null)) {
                    this.m_LayerDescription = new DescriptionModel.Description();
                    this.descriptionSet = true;
                }
                return this.m_LayerDescription;
            }
            set {
                this.m_LayerDescription = value;
                this.descriptionSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool constraintsSet;
        
        private System.Collections.Generic.List<FeatureTypeConstraints.FeatureTypeConstraint> m_FeatureConstraints;
        
        /// <summary>
        /// XmlArray with XmlArrayItem nests the constraints: the list becomes one
        /// LayerFeatureConstraints wrapper element holding one FeatureTypeConstraint child per
        /// item, unlike NamedStyles and UserStyles below.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute(ElementName="LayerFeatureConstraints", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(ElementName="FeatureTypeConstraint", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        internal System.Collections.Generic.List<FeatureTypeConstraints.FeatureTypeConstraint> FeatureConstraints {
            get {
                // With no list yet, a read returns a new empty list and sets constraintsSet, so
                // callers can write layer.FeatureConstraints.Add(c) without assigning a list
                // first.
                if ((this.m_FeatureConstraints == null)) {
                    this.m_FeatureConstraints = new System.Collections.Generic.List<FeatureTypeConstraints.FeatureTypeConstraint>();
                    this.constraintsSet = true;
                }
                return this.m_FeatureConstraints;
            }
            set {
                // Assigning null keeps constraintsSet true, and the next get swaps in a new empty
                // list.
                this.m_FeatureConstraints = value;
                this.constraintsSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool namedStylesSet;
        
        private System.Collections.Generic.List<Styling.Styles.NamedStyle> m_NamedStyles;
        
        /// <summary>
        /// XmlElement on a list writes each NamedStyle as a sibling element directly inside the
        /// layer, with no wrapper element; an empty list writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="NamedStyle", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<Styling.Styles.NamedStyle> NamedStyles {
            get {
                if ((this.m_NamedStyles == null)) {
                    // As with the constraints, reading the list creates it and raises
                    // namedStylesSet even if nothing is ever added.
                    this.m_NamedStyles = new System.Collections.Generic.List<Styling.Styles.NamedStyle>();
                    this.namedStylesSet = true;
                }
                return this.m_NamedStyles;
            }
            set {
                this.m_NamedStyles = value;
                this.namedStylesSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool userStylesSet;
        
        private System.Collections.Generic.List<UserStyleModel.UserStyle> m_UserStyles;
        
        /// <summary>
        /// The Type argument makes UserStyle the item type for each repeated UserStyle element,
        /// which is written like NamedStyle, without a wrapper.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(UserStyleModel.UserStyle), ElementName="UserStyle", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<UserStyleModel.UserStyle> UserStyles {
            get {
                if ((this.m_UserStyles == null)) {
                    this.m_UserStyles = new System.Collections.Generic.List<UserStyleModel.UserStyle>();
                    this.userStylesSet = true;
                }
                return this.m_UserStyles;
            }
            set {
                this.m_UserStyles = value;
                this.userStylesSet = true;
            }
        }
        
        /// <summary>
        /// Same license check as the other classes; a failure surfaces as a
        /// TypeInitializationException the first time NamedLayer is used.
        /// </summary>
        static NamedLayer() {
            System.ComponentModel.LicenseManager.Validate(typeof(NamedLayer));
        }
    }
}

namespace Styling.Styles
{
    
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="NamedStyle", Namespace="http://www.opengis.net/sld")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class NamedStyle {
        
        private string m_Name;
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool descriptionSet;
        
        private DescriptionModel.Description m_StyleDescription;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(DescriptionModel.Description), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal DescriptionModel.Description StyleDescription {
            get {
                // The first read creates an empty Description and raises descriptionSet, matching
                // the layer's own description property.
                if ((this.m_StyleDescription == null)) {
                    this.m_StyleDescription = new DescriptionModel.Description();
                    this.descriptionSet = true;
                }
                return this.m_StyleDescription;
            }
            set {
                this.m_StyleDescription = value;
                this.descriptionSet = true;
            }
        }
        
        /// <summary>
        /// Leaves every field at its default, so Name is null and descriptionSet is false.
        /// </summary>
        internal NamedStyle() {
        }
        
        /// <summary>
        /// Sets only the backing field for the name; descriptionSet stays false until
        /// StyleDescription is read or assigned.
        /// </summary>
        internal NamedStyle(string name) {
            this.m_Name = name;
        }
        
        static NamedStyle() {
            System.ComponentModel.LicenseManager.Validate(typeof(NamedStyle));
        }
    }
}

namespace OnlineResources
{
    
    
    /// <summary>
    /// Maps to the OnlineResource type in the xlink namespace; every member is written as an XML
    /// attribute rather than a child element.
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="OnlineResource", Namespace="http://www.w3.org/1999/xlink")]
    internal class OnlineResource2 {
        
        private string m_Type;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="type", DataType="string")]
        internal string Type {
            get {
                return this.m_Type;
            }
            set {
                this.m_Type = value;
            }
        }
        
        private string m_Href;
        
        /// <summary>
        /// anyURI only sets the schema type used for href; the value is still stored and returned
        /// as a plain string.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="href", DataType="anyURI")]
        internal string Href {
            get {
                return this.m_Href;
            }
            set {
                this.m_Href = value;
            }
        }
        
        private string m_Role;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="role", DataType="anyURI")]
        internal string Role {
            get {
                return this.m_Role;
            }
            set {
                this.m_Role = value;
            }
        }
        
        private string m_Arcrole;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="arcrole", DataType="anyURI")]
        internal string Arcrole {
            get {
                return this.m_Arcrole;
            }
            set {
                this.m_Arcrole = value;
            }
        }
        
        private string m_Title;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title", DataType="string")]
        internal string Title {
            get {
                return this.m_Title;
            }
            set {
                this.m_Title = value;
            }
        }
        
        /// <summary>
        /// Show is an enum, so before any assignment the getter returns the enum's default value;
        /// showSet records whether a value was actually assigned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal bool showSet;
        
        private XlinkTypes.XlinkShow m_Show;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="show")]
        internal XlinkTypes.XlinkShow Show {
            get {
                return this.m_Show;
            }
            set {
                this.m_Show = value;
                this.showSet = true;
            }
        }
        
        /// <summary>
        /// Same reason as showSet: only this flag distinguishes an assigned default Actuate value
        /// from one that was never set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal bool actuateSet;
        
        private XlinkTypes.XlinkActuate m_Actuate;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="actuate")]
        internal XlinkTypes.XlinkActuate Actuate {
            get {
                return this.m_Actuate;
            }
            set {
                this.m_Actuate = value;
                this.actuateSet = true;
            }
        }
        
        static OnlineResource2() {
            System.ComponentModel.LicenseManager.Validate(typeof(OnlineResource2));
        }
    }
}

namespace Styling.PointPlacements
{
    
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PointPlacement", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class PointPlacement {
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool anchorPointSet;
        
        private SymbologyEncoding.AnchorPoint m_Anchor;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SymbologyEncoding.AnchorPoint), ElementName="AnchorPoint", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SymbologyEncoding.AnchorPoint Anchor {
            get {
                // The first read of Anchor creates an empty AnchorPoint and raises anchorPointSet.
                if ((this.m_Anchor == null)) {
                    this.m_Anchor = new SymbologyEncoding.AnchorPoint();
                    this.anchorPointSet = true;
                }
                return this.m_Anchor;
            }
            set {
                this.m_Anchor = value;
                this.anchorPointSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool displacementSet;
        
        private DisplacementModel.Displacement m_Offset;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(DisplacementModel.Displacement), ElementName="Displacement", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal DisplacementModel.Displacement Offset {
            get {
                // Offset behaves like Anchor: a read on a null field stores a new Displacement and
                // raises displacementSet.
                if ((this.m_Offset == null)) {
                    this.m_Offset = new DisplacementModel.Displacement();
                    this.displacementSet = true;
                }
                return this.m_Offset;
            }
            set {
                this.m_Offset = value;
                this.displacementSet = true;
            }
        }
        
        /// <summary>
        /// Rotation reads 0.0 both when unset and when set to 0.0; assigning 0, for example, turns
        /// rotationSet true while the value looks unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal bool rotationSet;
        
        private double m_Rotation;
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Rotation", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Rotation {
            get {
                return this.m_Rotation;
            }
            set {
                this.m_Rotation = value;
                this.rotationSet = true;
            }
        }
        
        /// <summary>
        /// Runs the same license check as the other classes before PointPlacement is first used.
        /// </summary>
        static PointPlacement() {
            System.ComponentModel.LicenseManager.Validate(typeof(PointPlacement));
        }
    }
}

namespace Symbology.Symbolizers
{
    
    
    /// <summary>
    /// Adds the Graphic and Geometry elements to whatever it inherits from BaseSymbolizer.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PointSymbolizer", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class PointSymbolizer : OpenGis.Se.Symbolizers.BaseSymbolizer {
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphics.Graphic), ElementName="Graphic", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphics.Graphic Graphic {
            get {
                // The first read stores a new Graphic and sets graphicSet; the backing field and
                // flag are declared below the property, which C# allows.
                if ((this.m_Graphic == null)) {
                    this.m_Graphic = new SeGraphics.Graphic();
                    this.graphicSet = true;
                }
                return this.m_Graphic;
            }
            set {
                this.m_Graphic = value;
                this.graphicSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool graphicSet;
        
        private SeGraphics.Graphic m_Graphic;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OgcGeometry.GeometryFilter), ElementName="Geometry", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OgcGeometry.GeometryFilter Geometry {
            get {
                // Geometry follows the same lazy pattern: reading it when null creates a
                // GeometryFilter and raises geometrySet, and assigning null leaves the flag true.
                if ((this.m_Geometry == null)) {
                    this.m_Geometry = new OgcGeometry.GeometryFilter();
                    this.geometrySet = true;
                }
                return this.m_Geometry;
            }
            set {
                this.m_Geometry = value;
                this.geometrySet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool geometrySet;
        
        private OgcGeometry.GeometryFilter m_Geometry;
        
        /// <summary>
        /// The license check runs when PointSymbolizer is first used; a failure surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static PointSymbolizer() {
            System.ComponentModel.LicenseManager.Validate(typeof(PointSymbolizer));
        }
    }
}

#pragma warning restore 1591
