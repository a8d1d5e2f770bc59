/*
 * Maps part of the GML schema's coordinate-system, datum and prime-meridian types onto classes
 * that System.Xml.Serialization.XmlSerializer reads and writes in the GML namespace. Abstract
 * bases carry XmlInclude lists, so a member typed as a base can hold a subclass, which is then
 * written with an xsi:type attribute. Most constructors create child objects and lists up front. A
 * new instance can therefore be filled in without null checks, and an element missing from the
 * input still reads back as an empty child rather than null. Choice content lives in object-typed
 * members, where the runtime type or a parallel enum array picks the XML element name.
 */
namespace CydeTia.MyWFS
{
    /// <summary>
    /// Adds no members to AbstractCoordinateSystemType; having its own class gives it its own XML
    /// type name, VerticalCSType, in the GML namespace. The attributes shared by the classes here
    /// mark it Serializable, make the debugger step over its code, and keep designer tools from
    /// opening it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class VerticalCSType : AbstractCoordinateSystemType
    {
        /// <summary>
        /// NoInlining here and on every accessor below stops the JIT from inlining the call, so
        /// each accessor stays a real frame on the call stack.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VerticalCSType() : 
                base()
        {
        }
    }
    
    /// <summary>
    /// Like VerticalCSType, this adds nothing to AbstractCoordinateSystemType beyond a distinct XML
    /// type name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class CartesianCSType : AbstractCoordinateSystemType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CartesianCSType() : 
                base()
        {
        }
    }
    
    /// <summary>
    /// This also adds no members, so it differs from the other coordinate-system types only by its
    /// XML type name.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class EllipsoidalCSType : AbstractCoordinateSystemType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EllipsoidalCSType() : 
                base()
        {
        }
    }
    
    /// <summary>
    /// Refers to a temporal datum, either inline as a TemporalDatum element or through the
    /// remoteSchema attribute; when both are non-null, both are written.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class TemporalDatumRefType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TemporalDatumRefType()
        {
// The inline datum is created up front, so a fresh reference writes an empty TemporalDatum
// element; set it to null when only remoteSchema should appear.
this.temporalDatumField = new TemporalDatumType();        }
        private TemporalDatumType temporalDatumField;
        
        private string remoteSchemaField;
        
        /// <summary>
        /// With no XmlElement attribute, the element name comes from the property name,
        /// TemporalDatum, in the GML namespace.
        /// </summary>
        public TemporalDatumType TemporalDatum
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.temporalDatumField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.temporalDatumField = value;
            }
        }
        
        /// <summary>
        /// Qualified form writes the attribute with the GML namespace prefix, not as a bare name; a
        /// null value leaves the attribute out entirely.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="anyURI")]
        public string remoteSchema
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.remoteSchemaField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.remoteSchemaField = value;
            }
        }
    }
    
    /// <summary>
    /// Concrete temporal datum that adds an origin time to the fields inherited through
    /// AbstractDatumType.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class TemporalDatumType : TemporalDatumBaseType
    {
        /// <summary>
        /// DateTime is a value type and no Specified flag exists, so origin is always written, even
        /// when never set; with no DataType it uses the full xsd:dateTime form, including the time
        /// of day.
        /// </summary>
        private System.DateTime originField;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TemporalDatumType() : 
                base()
        {
        }
        
        public System.DateTime origin
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.originField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.originField = value;
            }
        }
    }
    
    /// <summary>
    /// The XmlInclude for TemporalDatumType lets a member typed as this abstract base hold a
    /// TemporalDatumType instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TemporalDatumType))]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public abstract class TemporalDatumBaseType : AbstractDatumType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected TemporalDatumBaseType() : 
                base()
        {
        }
    }
    
    /// <summary>
    /// Holds the fields common to every datum. Its XmlInclude list names each concrete datum type,
    /// so a new datum subclass must be added both here and on AbstractDatumBaseType before it can
    /// go through members typed as either base.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(GeodeticDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(VerticalDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EngineeringDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TemporalDatumBaseType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TemporalDatumType))]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public abstract class AbstractDatumType : AbstractDatumBaseType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AbstractDatumType() : 
                base()
        {
// Children are created before the serializer fills them in. If the input lacks validArea,
// anchorPoint or remarks, these empty objects remain, so reading code cannot use null to detect an
// absent element. On write, each non-null child emits an element even when empty.
this.validAreaField = new ExtentType();
this.anchorPointField = new CodeType1();
this.remarksField = new StringOrRefType();
// Because datumID starts as an empty list, callers can Add identifiers directly.
this.datumIDField = new System.Collections.Generic.List<IdentifierType>();        }
        private System.Collections.Generic.List<IdentifierType> datumIDField;
        
        private StringOrRefType remarksField;
        
        private CodeType1 anchorPointField;
        
        /// <summary>
        /// Like other DateTime fields here, realizationEpoch cannot be null and is always written,
        /// holding the default value until assigned.
        /// </summary>
        private System.DateTime realizationEpochField;
        
        private ExtentType validAreaField;
        
        /// <summary>
        /// A null scope writes no scope element.
        /// </summary>
        private string scopeField;
        
        /// <summary>
        /// XmlElement on a list flattens it: each IdentifierType becomes its own datumID element
        /// with no wrapper, and an empty list writes nothing. For example, two entries give two
        /// sibling datumID elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("datumID")]
        public System.Collections.Generic.List<IdentifierType> datumID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.datumIDField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.datumIDField = value;
            }
        }
        
        public StringOrRefType remarks
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.remarksField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.remarksField = value;
            }
        }
        
        public CodeType1 anchorPoint
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.anchorPointField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.anchorPointField = value;
            }
        }
        
        /// <summary>
        /// DataType date writes only the calendar part, so the time of day is dropped; a value at
        /// 14:30 reads back as 00:00 on the same day.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime realizationEpoch
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.realizationEpochField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.realizationEpochField = value;
            }
        }
        
        public ExtentType validArea
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.validAreaField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.validAreaField = value;
            }
        }
        
        public string scope
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.scopeField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.scopeField = value;
            }
        }
    }
    
    /// <summary>
    /// Root of the datum hierarchy under DefinitionType; its XmlInclude list covers every datum
    /// type in this namespace, abstract ones included, so a member typed as this class can hold any
    /// of them.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TemporalDatumBaseType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(GeodeticDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(VerticalDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EngineeringDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(AbstractDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageDatumType))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(TemporalDatumType))]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public abstract class AbstractDatumBaseType : DefinitionType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected AbstractDatumBaseType() : 
                base()
        {
        }
    }
    
    /// <summary>
    /// Geodetic datum that ties the inherited datum fields to a prime meridian reference and an
    /// ellipsoid reference.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class GeodeticDatumType : AbstractDatumType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GeodeticDatumType() : 
                base()
        {
// Creating both references sets off a chain. PrimeMeridianRefType's constructor makes a
// PrimeMeridianType, whose constructor makes a meridianID list, remarks and greenwichLongitude.
// One new GeodeticDatumType therefore serializes with nested empty elements down to an empty
// greenwichLongitude.
this.usesEllipsoidField = new EllipsoidRefType();
this.usesPrimeMeridianField = new PrimeMeridianRefType();        }
        /// <summary>
        /// Both references start non-null, so each writes an element unless it is set to null.
        /// </summary>
        private PrimeMeridianRefType usesPrimeMeridianField;
        
        private EllipsoidRefType usesEllipsoidField;
        
        public PrimeMeridianRefType usesPrimeMeridian
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.usesPrimeMeridianField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.usesPrimeMeridianField = value;
            }
        }
        
        public EllipsoidRefType usesEllipsoid
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.usesEllipsoidField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.usesEllipsoidField = value;
            }
        }
    }
    
    /// <summary>
    /// Refers to a prime meridian, inline as a PrimeMeridian element or through the remoteSchema
    /// attribute; it follows the same pattern as TemporalDatumRefType.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class PrimeMeridianRefType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PrimeMeridianRefType()
        {
// The inline meridian is built at once, which in turn builds its own children; set it to null when
// only remoteSchema is wanted.
this.primeMeridianField = new PrimeMeridianType();        }
        private PrimeMeridianType primeMeridianField;
        
        private string remoteSchemaField;
        
        public PrimeMeridianType PrimeMeridian
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.primeMeridianField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.primeMeridianField = value;
            }
        }
        
        /// <summary>
        /// As on the other reference type, the attribute is namespace-qualified, and null omits it.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="anyURI")]
        public string remoteSchema
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.remoteSchemaField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.remoteSchemaField = value;
            }
        }
    }
    
    /// <summary>
    /// Prime meridian definition holding identifiers, remarks and its longitude relative to
    /// Greenwich.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class PrimeMeridianType : PrimeMeridianBaseType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PrimeMeridianType() : 
                base()
        {
// All three children start non-null: the identifier list starts empty, and greenwichLongitude
// starts with a null Item, so it writes an empty greenwichLongitude element until an angle is
// assigned.
this.greenwichLongitudeField = new AngleChoiceType();
this.remarksField = new StringOrRefType();
this.meridianIDField = new System.Collections.Generic.List<IdentifierType>();        }
        private System.Collections.Generic.List<IdentifierType> meridianIDField;
        
        private StringOrRefType remarksField;
        
        private AngleChoiceType greenwichLongitudeField;
        
        /// <summary>
        /// Each IdentifierType in the list is written as a separate meridianID element with no
        /// wrapper; an empty list writes none.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("meridianID")]
        public System.Collections.Generic.List<IdentifierType> meridianID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.meridianIDField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.meridianIDField = value;
            }
        }
        
        public StringOrRefType remarks
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.remarksField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.remarksField = value;
            }
        }
        
        public AngleChoiceType greenwichLongitude
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.greenwichLongitudeField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.greenwichLongitudeField = value;
            }
        }
    }
    
    /// <summary>
    /// Holds one of two angle forms in a single object-typed member, so exactly one angle element
    /// is written at a time.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    public class AngleChoiceType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AngleChoiceType()
        {
        }
        /// <summary>
        /// The runtime type of Item selects the element. A MeasureType is written as angle and a
        /// DMSAngleType as dmsAngle. Null writes no child element, and a value of any other type
        /// makes serialization fail.
        /// </summary>
        private object itemField;
        
        /// <summary>
        /// On read, the serializer sets Item to a MeasureType or a DMSAngleType according to which
        /// of the two element names it finds.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("angle", typeof(MeasureType))]
        [global::System.Xml.Serialization.XmlElementAttribute("dmsAngle", typeof(DMSAngleType))]
        public object Item
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.itemField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.itemField = value;
            }
        }
    }
    
    /// <summary>
    /// Degrees-minutes-seconds angle: a degrees element followed by a sequence of minute and second
    /// values.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class DMSAngleType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DMSAngleType()
        {
// degrees starts as an empty DegreesType, so a new angle writes a degrees element even before
// Value is set.
this.degreesField = new DegreesType();        }
        private DegreesType degreesField;
        
        /// <summary>
        /// Items and itemsElementNameField are parallel arrays and must have the same length.
        /// </summary>
        private object[] itemsField;
        
        private ItemsChoiceType8[] itemsElementNameField;
        
        public DegreesType degrees
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.degreesField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.degreesField = value;
            }
        }
        
        /// <summary>
        /// XmlChoiceIdentifier ties each Items entry to the enum value at the same index in
        /// ItemsElementName, which names its element. The entry's CLR type must then match: decimal
        /// for decimalMinutes and seconds, string for minutes. For example, Items holding "30" and
        /// 15.5m, with names chosen for minutes and seconds, writes a minutes element with 30 and
        /// then a seconds element with 15.5.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("decimalMinutes", typeof(decimal))]
        [global::System.Xml.Serialization.XmlElementAttribute("minutes", typeof(string), DataType="nonNegativeInteger")]
        [global::System.Xml.Serialization.XmlElementAttribute("seconds", typeof(decimal))]
        [global::System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.itemsField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.itemsField = value;
            }
        }
        
        /// <summary>
        /// XmlIgnore keeps this array from being written as elements of its own; the serializer
        /// reads it only to name the Items entries, and fills it on deserialization alongside
        /// Items.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType8[] ItemsElementName
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.itemsElementNameField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.itemsElementNameField = value;
            }
        }
    }
    
    /// <summary>
    /// A whole-number degree value carried as element text, with an optional direction attribute.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public class DegreesType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DegreesType()
        {
        }
        private string directionField;
        
        private string valueField;
        
        /// <summary>
        /// A null direction leaves the attribute off the degrees element.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string direction
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.directionField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.directionField = value;
            }
        }
        
        /// <summary>
        /// XmlText makes Value the element's text content rather than a child element, so Value 45
        /// with direction unset writes a degrees element containing just 45. Because the value is a
        /// string, it is not checked as an integer here.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="nonNegativeInteger")]
        public string Value
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.valueField;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// The XmlInclude for PrimeMeridianType lets a member typed as this abstract base hold the
    /// concrete meridian type, which is then written with xsi:type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(PrimeMeridianType))]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    public abstract class PrimeMeridianBaseType : DefinitionType
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected PrimeMeridianBaseType() : 
                base()
        {
        }
    }
}
