namespace GeospatialServices.Ogc.Wms.GmlSf {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    // Root of the GML hierarchy, holding the gml:id attribute, an optional description and a list
    // of name codes. The XmlInclude list names each derived type the serializer must know in
    // advance. A new subclass has to be added here, and on the intermediate bases that list such
    // types, or serializing a base-typed reference to it fails with an unexpected-type error.
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractGML", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiSurface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiGeometry))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractFeature))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractGeometricAggregate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LinearRing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractGeometry))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractGeometricPrimitive))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Curve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Surface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractFeatureBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Point))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractSurface))]
    public abstract class AbstractGML {
        
        /// <summary>
        /// Backing field for id. While it is null the gml:id attribute is left out, since
        /// XmlSerializer writes no attribute for a null string.
        /// </summary>
        private string idField;
        
        private string descriptionField;
        
        /// <summary>
        /// Stays null until the name getter or setter touches it; see NameListSpecified.
        /// </summary>
        private System.Collections.Generic.List<Code> nameField;
        
        /// <summary>
        /// Set to true whenever the name list is created by the getter or replaced through the
        /// setter, and never reset to false by this class. XmlIgnore keeps it out of the XML, while
        /// DataMember still carries it through data contract serialization. Reading name on a fresh
        /// object is enough to make it true, even if no Code is ever added.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NameListSpecified;
        
        /// <summary>
        /// Written as a plain child element; a null value produces no element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("description")]
        public string description {
            // Every accessor and constructor in this file carries MethodImplOptions.NoInlining, so
            // the JIT keeps each one as a real call rather than folding it into the caller.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.descriptionField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.descriptionField = value;
            }
        }
        
        /// <summary>
        /// Each Code is written as its own name element directly under the object, with no wrapping
        /// list element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("name")]
        public System.Collections.Generic.List<Code> name {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creates the list lazily, so callers can add items without a null check. The same
                // applies to XmlSerializer, which fills list properties through the getter while
                // reading.
                if ((this.nameField == null)) {
                    this.nameField = new System.Collections.Generic.List<Code>();
                    this.NameListSpecified = true;
                }
                return this.nameField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Assigning null is allowed. The next get then builds a fresh empty list and sets
                // the flag again.
                this.nameField = value;
                this.NameListSpecified = true;
            }
        }
        
        /// <summary>
        /// Serialized as the namespace-qualified gml:id attribute with schema type ID, rather than
        /// as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("id", Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/gml", DataType="ID")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string id {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.idField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.idField = value;
            }
        }
        
        /// <summary>
        /// Runs once per application domain, before the first instance is created or a static
        /// member is used. LicenseManager.Validate throws when the provider named in
        /// LicenseProviderAttribute rejects the type. A throw here surfaces as
        /// TypeInitializationException, and the type stays unusable for the life of the domain.
        /// Creating any subclass instance also triggers this constructor through the base
        /// constructor chain.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractGML() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractGML));
        }
    }
    
    /// <summary>
    /// Abstract base for features that adds no members of its own. It is one more link in the
    /// license-check chain between AbstractGML and AbstractFeature.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractFeatureBase", Namespace="http://www.opengis.net/gml")]
    public abstract class AbstractFeatureBase : AbstractGML {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractFeatureBase() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractFeatureBase));
        }
    }
    
    /// <summary>
    /// Abstract base for the Multi* collection geometries. Its XmlInclude list repeats the four
    /// aggregate types so that they resolve when a member is typed as this class.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractGeometricAggregate", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiSurface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiGeometry))]
    public abstract class AbstractGeometricAggregate : AbstractGeometry {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractGeometricAggregate() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractGeometricAggregate));
        }
    }
    
    /// <summary>
    /// Abstract base for all geometries, adding the srsName attribute to AbstractGML's members. It
    /// lists both primitive and aggregate subtypes, so a member typed as a geometry can hold any of
    /// them.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractGeometry", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractGeometricAggregate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractGeometricPrimitive))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Curve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Surface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Point))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractSurface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiPoint))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiSurface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LinearRing))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MultiGeometry))]
    public abstract class AbstractGeometry : AbstractGML {
        
        /// <summary>
        /// While this is null, the srsName attribute is left off the element.
        /// </summary>
        private string srsNameField;
        
        /// <summary>
        /// The unqualified form writes srsName with no namespace prefix, unlike the gml-qualified
        /// id attribute inherited from AbstractGML.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string srsName {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.srsNameField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.srsNameField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractGeometry() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractGeometry));
        }
    }
    
    /// <summary>
    /// Abstract base for single geometries such as points, curves and surfaces, as opposed to the
    /// collections under AbstractGeometricAggregate.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractGeometricPrimitive", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Curve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractCurve))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractSurface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Point))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineString))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Surface))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    public abstract class AbstractGeometricPrimitive : AbstractGeometry {
        
        /// <summary>
        /// The same one-time license check as the other bases. Constructing a Point, LineString,
        /// Curve, Polygon or Surface reaches it through the base constructor chain.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractGeometricPrimitive() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractGeometricPrimitive));
        }
    }
    
    /// <summary>
    /// Sits outside the AbstractGML hierarchy, so a surface patch carries no id, description, name
    /// or srsName. PolygonPatch is the only subtype listed.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractSurfacePatch", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PolygonPatch))]
    public abstract class AbstractSurfacePatch {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractSurfacePatch() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractSurfacePatch));
        }
    }
    
    /// <summary>
    /// Wrapper element around exactly one LinearRing. When no ring is supplied, both constructors
    /// leave its creation to the getter.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractRingProperty", Namespace="http://www.opengis.net/gml")]
    public class AbstractRingProperty {
        
        /// <summary>
        /// May be null after construction or assignment; the getter replaces null with an empty
        /// ring.
        /// </summary>
        private LinearRing linearRingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("LinearRing")]
        public LinearRing LinearRing {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Reading the property never yields null. As a result, serializing a default-built
                // wrapper writes an empty LinearRing element rather than omitting it.
                if ((this.linearRingField == null)) {
                    this.linearRingField = new LinearRing();
                }
                return this.linearRingField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.linearRingField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AbstractRingProperty() {
        }
        
        /// <summary>
        /// Stores the given ring as is, including null, which the getter later replaces with a new
        /// ring.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AbstractRingProperty(LinearRing linearRing) {
            this.linearRingField = linearRing;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractRingProperty() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractRingProperty));
        }
    }
    
    /// <summary>
    /// Abstract base for Polygon and Surface, the two surface types listed for the serializer.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractSurface", Namespace="http://www.opengis.net/gml")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Polygon))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Surface))]
    public abstract class AbstractSurface : AbstractGeometricPrimitive {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractSurface() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractSurface));
        }
    }
    
    /// <summary>
    /// Holds the bounding Envelope used by AbstractFeature.BoundedBy.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="BoundingShape", Namespace="http://www.opengis.net/gml")]
    public class BoundingShape {
        
        private GeospatialServices.Ogc.Wms.GmlSf.Envelope envelopeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("Envelope")]
        public GeospatialServices.Ogc.Wms.GmlSf.Envelope Envelope {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creates an empty Envelope on first read. A BoundingShape that reaches the
                // serializer therefore always writes an Envelope child, even when no bounds were
                // set.
                if ((this.envelopeField == null)) {
                    this.envelopeField = new GeospatialServices.Ogc.Wms.GmlSf.Envelope();
                }
                return this.envelopeField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.envelopeField = value;
            }
        }
        
        /// <summary>
        /// Runs the license check when BoundingShape is first used, for instance when a new
        /// instance is created for BoundedBy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static BoundingShape() {
            System.ComponentModel.LicenseManager.Validate(typeof(BoundingShape));
        }
    }
    
    /// <summary>
    /// Concrete curve built from a sequence of segments. Unlike CurveProperty, it carries the curve
    /// geometry itself rather than referring to one.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Curve", Namespace="http://www.opengis.net/gml")]
    public class Curve : AbstractCurve {
        
        private System.Collections.Generic.List<AbstractCurveSegment> segmentsField;
        
        /// <summary>
        /// Each list item is written as its own _CurveSegment element directly under Curve, with no
        /// wrapper element. An empty list writes nothing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("_CurveSegment")]
        public System.Collections.Generic.List<AbstractCurveSegment> segments {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A lazy list, as with AbstractGML.name, but with no Specified flag to record that
                // it was created.
                if ((this.segmentsField == null)) {
                    this.segmentsField = new System.Collections.Generic.List<AbstractCurveSegment>();
                }
                return this.segmentsField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.segmentsField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Curve() {
            System.ComponentModel.LicenseManager.Validate(typeof(Curve));
        }
    }
    
    /// <summary>
    /// Property element wrapping a single curve, which may be either a LineString or a Curve.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="CurveProperty", Namespace="http://www.opengis.net/gml")]
    public class CurveProperty {
        
        private AbstractCurve itemField;
        
        /// <summary>
        /// The two XmlElement attributes form a choice. On write, the runtime type picks the
        /// element name: LineString for a LineString and Curve for a Curve. On read, the element
        /// name picks the type to create. An AbstractCurve of any other type has no element name
        /// here. Item is not created lazily, so a null Item leaves the property element with no
        /// child.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("LineString", typeof(LineString))]
        [System.Xml.Serialization.XmlElementAttribute("Curve", typeof(Curve))]
        public AbstractCurve Item {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.itemField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.itemField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CurveProperty() {
        }
        
        /// <summary>
        /// Stores the curve as given. Null is accepted and serializes as a property element with no
        /// child.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CurveProperty(AbstractCurve item) {
            this.itemField = item;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static CurveProperty() {
            System.ComponentModel.LicenseManager.Validate(typeof(CurveProperty));
        }
    }
    
    /// <summary>
    /// Holds a single position as the element's raw text. The coordinates are kept as one string
    /// and are neither parsed nor checked here.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DirectPosition", Namespace="http://www.opengis.net/gml")]
    public class DirectPosition {
        
        private string valueField;
        
        /// <summary>
        /// XmlText makes Value the element's text content, so a null Value writes an element with
        /// no text.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlTextAttribute(DataType="string")]
        public string Value {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.valueField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.valueField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DirectPosition() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DirectPosition(string value) {
            this.valueField = value;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DirectPosition() {
            System.ComponentModel.LicenseManager.Validate(typeof(DirectPosition));
        }
    }
    
    /// <summary>
    /// Holds a list of positions as one text string. Unlike DirectPosition, it has no constructor
    /// that takes the text, so callers set Value after construction.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="DirectPositionList", Namespace="http://www.opengis.net/gml")]
    public class DirectPositionList {
        
        private string valueField;
        
        /// <summary>
        /// Kept as raw element text; splitting it into individual positions is left to whoever
        /// reads Value.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlTextAttribute(DataType="string")]
        public string Value {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.valueField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.valueField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DirectPositionList() {
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DirectPositionList() {
            System.ComponentModel.LicenseManager.Validate(typeof(DirectPositionList));
        }
    }
    
    /// <summary>
    /// A text value qualified by an optional codeSpace attribute, used for the name entries of
    /// AbstractGML. For example, new Code("A") with CodeSpace set to "urn:x" is written as an
    /// element whose codeSpace attribute is urn:x and whose text is A.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Code", Namespace="http://www.opengis.net/gml")]
    public class Code {
        
        private string codeSpaceField;
        
        private string valueField;
        
        /// <summary>
        /// Typed anyURI in the schema but stored as a plain string. When it is null, the codeSpace
        /// attribute is omitted.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("codeSpace", DataType="anyURI", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeSpace {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.codeSpaceField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.codeSpaceField = value;
            }
        }
        
        /// <summary>
        /// Written as the element's text content rather than as a child element.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlTextAttribute(DataType="string")]
        public string Value {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.valueField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.valueField = value;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Code() {
        }
        
        /// <summary>
        /// Sets only the text; CodeSpace stays null until assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Code(string value) {
            this.valueField = value;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Code() {
            System.ComponentModel.LicenseManager.Validate(typeof(Code));
        }
    }
    
    /// <summary>
    /// Abstract base for features, adding an optional boundedBy element whose presence is tracked
    /// by BoundedBySpecified.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="AbstractFeature", Namespace="http://www.opengis.net/gml")]
    public abstract class AbstractFeature : AbstractFeatureBase {
        
        /// <summary>
        /// Not created lazily: it stays null until assigned, in contrast to the name list and
        /// BoundingShape.Envelope.
        /// </summary>
        private BoundingShape boundedByField;
        
        /// <summary>
        /// Follows the XmlSerializer convention for a member named BoundedBy plus Specified. When
        /// the flag is false, boundedBy is not written, and when the serializer reads a boundedBy
        /// element it sets the flag to true. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BoundedBySpecified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("boundedBy")]
        public BoundingShape BoundedBy {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.boundedByField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.boundedByField = value;
                // Any assignment, including null, marks the element as present. To drop boundedBy
                // from the output, this flag has to be set back to false after assigning.
                this.BoundedBySpecified = true;
            }
        }
        
        /// <summary>
        /// The license check runs once before first use. Creating a concrete feature also runs the
        /// checks of AbstractFeatureBase and AbstractGML through the constructor chain.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AbstractFeature() {
            System.ComponentModel.LicenseManager.Validate(typeof(AbstractFeature));
        }
    }
}
