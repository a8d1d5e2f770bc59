/*
 * Declares classes that map symbology and map-context style elements to and from XML: a stroke, a
 * context style, a styled layer descriptor, an SVG parameter and an abstract base symbolizer. Each
 * class pairs most of its private backing fields with an internal bool flag that is excluded from
 * XML and records whether that member has been assigned or created, so callers can tell an
 * untouched member from one that was given a value. Getters for object and list members create an
 * empty instance on first read and raise the flag. Each class runs a license check in its static
 * constructor before its first use.
 */
namespace OpenGis.Se.Strokes
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using OpenGis.Se.Fills;
    using OpenGis.Se.Graphics;
    using OpenGis.Se.Parameters;

    /// <remarks/>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se", TypeName="Stroke")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Stroke {
        
        /// <summary>
        /// Created on first read of GraphicFill, so the getter never returns null unless null was
        /// assigned through the setter.
        /// </summary>
        private GraphicFill graphicFillField;
        
        /// <summary>
        /// Becomes true on any assignment, including null, and also on the first read of
        /// GraphicFill, because that read creates the object. Code that wants to know whether a
        /// fill was really supplied must check this flag before touching the property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool graphicFillSet;
        
        private GraphicStroke graphicStrokeField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool graphicStrokeSet;
        
        private List<SvgParameter> svgParameterField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool svgParametersSet;

        /// <summary>
        /// Runs once per application domain before the first use of Stroke. LicenseManager.Validate
        /// throws when no valid license is granted, and a static constructor that throws makes
        /// every later use of the type fail with TypeInitializationException.
        /// </summary>
        static Stroke() {
            System.ComponentModel.LicenseManager.Validate(typeof(Stroke));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(GraphicFill), ElementName="GraphicFill", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal GraphicFill GraphicFill {
            get {
                // Lazy creation: the first get on a null field builds an empty GraphicFill and
                // marks it as set. Later reads return that same instance, so edits to it persist.
                if (this.graphicFillField == null) {
                    this.graphicFillField = new GraphicFill();
                    this.graphicFillSet = true;
                }
                return this.graphicFillField;
            }
            // Assigning null clears the field but still marks the member as set; the next get then
            // builds a fresh empty instance.
            set {
                this.graphicFillField = value;
                this.graphicFillSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(GraphicStroke), ElementName="GraphicStroke", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal GraphicStroke GraphicStroke {
            get {
                // Same lazy pattern as GraphicFill: a read alone is enough to create an empty
                // GraphicStroke and raise graphicStrokeSet.
                if (this.graphicStrokeField == null) {
                    this.graphicStrokeField = new GraphicStroke();
                    this.graphicStrokeSet = true;
                }
                return this.graphicStrokeField;
            }
            set {
                this.graphicStrokeField = value;
                this.graphicStrokeSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal List<SvgParameter> SvgParameters {
            get {
                // Returns a live list that callers add to directly. Reading it once, even to check
                // Count, creates an empty list and sets svgParametersSet to true.
                if (this.svgParameterField == null) {
                    this.svgParameterField = new List<SvgParameter>();
                    this.svgParametersSet = true;
                }
                return this.svgParameterField;
            }
            set {
                this.svgParameterField = value;
                this.svgParametersSet = true;
            }
        }
    }
}

namespace OpenGis.MapContext.Styles
{
    using System.Xml.Serialization;
    using MapContextModel;
    using OpenGis.Sld.Sources;

    /// <remarks/>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/mapcontext", TypeName="Style")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class ContextStyle {
        
        /// <summary>
        /// A value type, so it reads as 0 until assigned; currentSet is the only way to tell an
        /// explicit 0 from one that was never given.
        /// </summary>
        private int currentField;
        
        /// <summary>
        /// Raised only by the Current setter; the getter never changes it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool currentSet;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool nameSet;
        
        private string titleField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool titleSet;
        
        private string abstractField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool abstractSet;

        private MapUrl legendurlField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool legendUrlSet;

        private MapLayer sLDField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool sldSet;

        /// <summary>
        /// abstractSet starts true although abstractField is still null, so a new ContextStyle
        /// reports Abstract as set before anything is assigned. Name, Title, Current, LegendUrl and
        /// Sld all start with their flags false.
        /// </summary>
        public ContextStyle() {
            this.abstractSet = true;
        }

        /// <summary>
        /// Same license check as in Stroke, run once before ContextStyle is first used.
        /// </summary>
        static ContextStyle() {
            System.ComponentModel.LicenseManager.Validate(typeof(ContextStyle));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="current", DataType="int")]
        internal int Current
        {
            // Plain read; unlike the object members below, it creates nothing and leaves
            // currentSet untouched.
            get
            {
                return this.currentField;
            }
            // Any assignment marks the member as set, including 0.
            set
            {
                this.currentField = value;
                this.currentSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Name {
            // Returns null until assigned; string members are never created lazily.
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.nameSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Title", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
                this.titleSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Abstract", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Abstract
        {
            get
            {
                return this.abstractField;
            }
            set
            {
                this.abstractField = value;
                this.abstractSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapUrl), ElementName="LegendURL", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal MapUrl LegendUrl {
            get {
                // Reading LegendUrl builds an empty MapUrl and raises legendUrlSet, so inspection
                // alone changes what the flag reports.
                if (this.legendurlField == null) {
                    this.legendurlField = new MapUrl();
                    this.legendUrlSet = true;
                }
                return this.legendurlField;
            }
            set {
                this.legendurlField = value;
                this.legendUrlSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapLayer), ElementName="SLD", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal MapLayer Sld
        {
            get
            {
                // Sld holds a MapLayer created on first read; as with LegendUrl, the read sets
                // sldSet.
                if (this.sLDField == null)
                {
                    this.sLDField = new MapLayer();
                    this.sldSet = true;
                }
                return this.sLDField;
            }
            set
            {
                this.sLDField = value;
                this.sldSet = true;
            }
        }
    }
}

namespace OpenGis.Sld.Descriptors
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using DescriptionModel;
    using OnlineResources;
    using OpenGis.Sld.NamedLayers;
    using OpenGis.Sld.UserLayers;

    /// <remarks/>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/sld", TypeName="StyledLayerDescriptor")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class StyledLayerDescriptor {
        
        /// <summary>
        /// Version and Name have no companion flags, so null is the only sign that either was never
        /// given.
        /// </summary>
        private string versionField;
        
        private string nameField;
        
        private Description descriptionField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool descriptionSet;

        /// <summary>
        /// Holds a single element that matched no other mapped member; XmlAnyElement without a name
        /// accepts any element name.
        /// </summary>
        private XmlElement anyElementField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool anyElementSet;
        
        private List<OnlineResource2> useSLDLibraryField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool onlineResourcesSet;
        
        private List<NamedLayer> namedLayerField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool namedLayersSet;
        
        private List<UserLayer> userLayerField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool userLayersSet;

        /// <summary>
        /// Validates the license for StyledLayerDescriptor once, before first use; on failure the
        /// type cannot be used.
        /// </summary>
        static StyledLayerDescriptor() {
            System.ComponentModel.LicenseManager.Validate(typeof(StyledLayerDescriptor));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        internal string Version {
            get {
                // Plain field access; Version carries no flag.
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Description), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal Description Description {
            // Unlike most object members here, Description is not created lazily and returns null
            // until assigned, so reading it leaves descriptionSet false.
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.descriptionSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        internal XmlElement AnyElement {
            // Returns null when no unmatched element was stored.
            get {
                return this.anyElementField;
            }
            set {
                this.anyElementField = value;
                this.anyElementSet = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(ElementName="UseSLDLibrary", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute(ElementName="OnlineResource", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        internal List<OnlineResource2> OnlineResources {
            get {
                // The first read creates an empty list and raises onlineResourcesSet, just as
                // assignment does.
                if (this.useSLDLibraryField == null) {
                    this.useSLDLibraryField = new List<OnlineResource2>();
                    this.onlineResourcesSet = true;
                }
                return this.useSLDLibraryField;
            }
            set {
                this.useSLDLibraryField = value;
                this.onlineResourcesSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(NamedLayer), ElementName="NamedLayer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal List<NamedLayer> NamedLayers {
            get {
                // Each entry maps to its own NamedLayer element with no wrapper element around
                // them. The first read creates the list and marks it as set.
                if (this.namedLayerField == null) {
                    this.namedLayerField = new List<NamedLayer>();
                    this.namedLayersSet = true;
                }
                return this.namedLayerField;
            }
            set {
                this.namedLayerField = value;
                this.namedLayersSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(UserLayer), ElementName="UserLayer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal List<UserLayer> UserLayers {
            get {
                // Same lazy rule as NamedLayers: an empty UserLayers list exists after any read,
                // and the flag is then true.
                if (this.userLayerField == null) {
                    this.userLayerField = new List<UserLayer>();
                    this.userLayersSet = true;
                }
                return this.userLayerField;
            }
            set {
                this.userLayerField = value;
                this.userLayersSet = true;
            }
        }
    }
}

namespace OpenGis.Se.Parameters
{
    using System.Xml;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se", TypeName="SvgParameter")]
    internal class SvgParameter {
        
        /// <summary>
        /// Holds the value of the name attribute.
        /// </summary>
        private string nameField;
        
        /// <summary>
        /// Holds the element's text content rather than a child element or attribute.
        /// </summary>
        private string textField;

        /// <summary>
        /// Leaves both fields null, for callers that fill the object in through the properties
        /// afterward.
        /// </summary>
        internal SvgParameter() {
        }

        /// <summary>
        /// Stores both strings exactly as given, with no checks, so null or empty values pass
        /// through unchanged. For example, new SvgParameter(a, b) returns a with Name and b with
        /// Value.
        /// </summary>
        internal SvgParameter(string name, string value) {
            this.nameField = name;
            this.textField = value;
        }

        /// <summary>
        /// Validates the license once before the first SvgParameter is made.
        /// </summary>
        static SvgParameter() {
            System.ComponentModel.LicenseManager.Validate(typeof(SvgParameter));
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name", DataType="string")]
        internal string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        internal string Value {
            // Maps to the text inside the element, so a parameter reads as name in the attribute
            // and value in the body.
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
}

namespace OpenGis.Se.Symbolizers
{
    using System.Xml;
    using System.Xml.Serialization;
    using DescriptionModel;
    using OnlineResources;

    /// <remarks/>
    [System.Serializable]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se", TypeName="BaseSymbolizer")]
    internal abstract class BaseSymbolizer {
        
        /// <summary>
        /// Version and Uom have no set flags; null means absent.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        private string versionField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="uom", DataType="string")]
        private string uomField;
        
        /// <summary>
        /// Raised by the OnlineResource setter and by the first read that creates the resource.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool onlineResourceSet;
        
        private OnlineResource2 onlineResourceField;
        
        private string nameField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool descriptionSet;
        
        private Description descriptionField;

        /// <summary>
        /// Protected: only derived symbolizer types can construct one, and every field starts null
        /// or false.
        /// </summary>
        protected BaseSymbolizer() {
        }

        /// <summary>
        /// Runs once before the first use of BaseSymbolizer. A failure here blocks every symbolizer
        /// type derived from it, since each derived type needs its base type initialized.
        /// </summary>
        static BaseSymbolizer() {
            System.ComponentModel.LicenseManager.Validate(typeof(BaseSymbolizer));
        }

        /// <remarks/>
        internal string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <remarks/>
        internal string Uom {
            get {
                return this.uomField;
            }
            set {
                this.uomField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OnlineResource2 OnlineResource {
            get {
                // A read creates an empty OnlineResource2 and marks it as set, so a check such as
                // OnlineResource != null is always true and says nothing about whether a resource
                // was given.
                if (this.onlineResourceField == null) {
                    this.onlineResourceField = new OnlineResource2();
                    this.onlineResourceSet = true;
                }
                return this.onlineResourceField;
            }
            set {
                this.onlineResourceField = value;
                this.onlineResourceSet = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string Name {
            // Name is a plain string with no flag or lazy creation.
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Description), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Description Description {
            get {
                // Unlike StyledLayerDescriptor.Description, this getter builds an empty
                // Description on first read and raises descriptionSet, so the two classes behave
                // differently when an unassigned Description is read.
                if (this.descriptionField == null) {
                    this.descriptionField = new Description();
                    this.descriptionSet = true;
                }
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.descriptionSet = true;
            }
        }
    }
}
