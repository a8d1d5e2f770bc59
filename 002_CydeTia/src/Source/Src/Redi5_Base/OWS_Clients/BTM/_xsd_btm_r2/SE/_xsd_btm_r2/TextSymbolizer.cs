/*
 * Maps XML elements and attributes of a map context document and of Symbology Encoding styling
 * onto in-memory classes: a server entry, a selected raster channel, a styling rule, shaded-relief
 * settings and a layer's style source. Each class pairs private backing fields with internal
 * properties whose XmlSerialization attributes fix element or attribute names, namespaces and
 * qualification. Optional members carry a bool Specified flag that setters and lazily creating
 * getters switch on, so callers can tell an unset member from one holding its default. Every class
 * validates a license through LicenseManager in its static constructor before first use, and every
 * instance constructor calls App.Startup2.NoOpHelper.Initialize.
 */
using Extensions = ExtensionModel;
namespace MapContextServer {
    using System.Xml.Serialization;
    
    /// <summary>
    /// LicenseProviderAttribute names Licensing2.LicenseKeyProvider as the provider that
    /// LicenseManager.Validate consults for this type; if Validate throws in the static
    /// constructor, the first use of MapServer2 fails with a TypeInitializationException and the
    /// type stays unusable afterwards.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Server", Namespace="http://tempuri.org/mapcontext")]
    internal class MapServer2 {
        
        /// <summary>
        /// Written as the service XML attribute of the Server element rather than as a child
        /// element.
        /// </summary>
        private ServiceTypes.ServiceInfo m_Service;
        
        private string m_Version;
        
        private string m_Title;
        
        /// <summary>
        /// Stays null until the OnlineResource getter runs or a value is assigned; the getter
        /// replaces a null here with a new instance.
        /// </summary>
        private OnlineResources.OnlineResource2 m_OnlineResource;
        
        /// <summary>
        /// Service, Version and Title are XML attributes on the Server element; Version and Title
        /// are typed as plain strings.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="service")]
        internal ServiceTypes.ServiceInfo Service {
            // Every accessor and constructor in these classes is marked NoInlining, which keeps
            // each one a separate call for the JIT without changing what it returns.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Service;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Service = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        internal string Version {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Version;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Version = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title", DataType="string")]
        internal string Title {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Title;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Title = value;
            }
        }
        
        /// <summary>
        /// IsNullable=true allows a nil OnlineResource element, yet the getter below never hands
        /// back null to its callers.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResources.OnlineResource2), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="OnlineResource", IsNullable=true)]
        internal OnlineResources.OnlineResource2 OnlineResource {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // When the field is null the getter stores and returns a new empty
                // OnlineResource2, so after OnlineResource = null the next read yields a fresh
                // instance. Unlike the lazy getters in Rule and MapLayer, no Specified flag is set
                // here.
                return this.m_OnlineResource = this.m_OnlineResource == null ? 
                        new OnlineResources.OnlineResource2() : this.m_OnlineResource;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_OnlineResource = value;
            }
        }
        
        /// <summary>
        /// Leaves every field at its default: Service at its type default, Version and Title null,
        /// OnlineResource null until first read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MapServer2() {
            App.Startup2.NoOpHelper.Initialize();
        }
        
        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// license check precedes all construction of this type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MapServer2() {
            System.ComponentModel.LicenseManager.Validate(typeof(MapServer2));
        }
    }
}
namespace ChannelSelection {
    using System.Xml.Serialization;
    
    /// <summary>
    /// The same license provider and static Validate pattern as MapServer2 applies here; elements
    /// are qualified in the se namespace.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SelectedChannel", Namespace="http://www.opengis.net/se")]
    internal class SelectedChannel {
        
        /// <summary>
        /// Backing field for SourceChannelName, mapped with IsNullable=false, so a null value is
        /// not written as a nil element.
        /// </summary>
        private string m_SourceChannelName;
        
        private ContrastModel.ContrastEnhancement m_ContrastEnhancement;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="SourceChannelName", DataType="string", IsNullable=false)]
        internal string SourceChannelName {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_SourceChannelName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_SourceChannelName = value;
            }
        }
        
        /// <summary>
        /// ContrastEnhancement has no Specified flag, so whether it is present depends only on
        /// whether the field is null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="ContrastEnhancement", IsNullable=false)]
        internal ContrastModel.ContrastEnhancement ContrastEnhancement {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read on a fresh instance creates and keeps an empty
                // ContrastEnhancement, so merely inspecting the property makes the member non-null
                // from then on.
                if ((this.m_ContrastEnhancement == null)) {
                    this.m_ContrastEnhancement = new ContrastModel.ContrastEnhancement();
                }
                return this.m_ContrastEnhancement;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_ContrastEnhancement = value;
            }
        }
        
        /// <summary>
        /// Sets no fields; SourceChannelName stays null and ContrastEnhancement is created only on
        /// first read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectedChannel() {
            App.Startup2.NoOpHelper.Initialize();
        }
        
        /// <summary>
        /// Validates the license for SelectedChannel once per type before first use; a failure here
        /// makes every later use of the type fail.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static SelectedChannel() {
            System.ComponentModel.LicenseManager.Validate(typeof(SelectedChannel));
        }
    }
}
namespace SymbologyRules {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Holds one styling rule: optional name, description, legend graphic, filter or else-filter,
    /// scale bounds and an ordered list of symbolizers, each optional part tracked by its own
    /// Specified flag.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Rule", Namespace="http://www.opengis.net/se")]
    internal class Rule {
        
        private string m_Name;
        
        /// <summary>
        /// Set true by the Description setter and by the getter when it creates a default; nothing
        /// in this class sets it back to false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionSpecified;
        
        private DescriptionModel.Description m_Description;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LegendGraphicSpecified;
        
        private SeGraphics.Graphic m_LegendGraphic;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FilterSpecified;
        
        private OgcFilters.Filter2 m_Filter;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ElseFilterSpecified;
        
        private ElseFilterModel.ElseFilter m_ElseFilter;
        
        /// <summary>
        /// Defaults to 0.0, which is also a legal value, so MinScaleDenominatorSpecified is what
        /// separates an absent bound from an explicit 0.
        /// </summary>
        private double m_MinScaleDenominator;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MinScaleDenominatorSpecified;
        
        private double m_MaxScaleDenominator;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MaxScaleDenominatorSpecified;
        
        /// <summary>
        /// Set only by the Symbolizers setter; the getter never touches it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SymbolizersSpecified;
        
        /// <summary>
        /// Excluded from XML mapping by XmlIgnore; its element type comes from the Extensions using
        /// alias.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal Extensions.Extension[] extensions;
        
        /// <summary>
        /// Null until Symbolizers is assigned; the getter does not create an empty array.
        /// </summary>
        private OpenGis.Se.Symbolizers.BaseSymbolizer[] m_Symbolizers;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="Name", DataType="string", IsNullable=false)]
        internal string Name {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Name;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(DescriptionModel.Description), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="Description", IsNullable=false)]
        internal DescriptionModel.Description Description {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // On a fresh Rule the first read creates an empty Description and sets
                // DescriptionSpecified, so reading just to inspect marks the element present;
                // check DescriptionSpecified first to avoid that.
                if ((this.m_Description == null)) {
                    this.m_Description = new DescriptionModel.Description();
                    this.DescriptionSpecified = true;
                }
                return this.m_Description;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // The flag is set even for null: after Description = null the flag stays true with
                // a null field, and the next read then creates a fresh empty Description.
                this.m_Description = value;
                this.DescriptionSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphics.Graphic), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="LegendGraphic", IsNullable=false)]
        internal SeGraphics.Graphic LegendGraphic {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Same lazy pattern as Description: the first read creates an empty Graphic and
                // marks LegendGraphicSpecified true.
                if ((this.m_LegendGraphic == null)) {
                    this.m_LegendGraphic = new SeGraphics.Graphic();
                    this.LegendGraphicSpecified = true;
                }
                return this.m_LegendGraphic;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_LegendGraphic = value;
                this.LegendGraphicSpecified = true;
            }
        }
        
        /// <summary>
        /// The Filter element is an encoding of the constraints defined in OGC Filter
        /// Encoding Implementation Specification and contains a fragment from that schema.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OgcFilters.Filter2), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc", ElementName="Filter", IsNullable=false)]
        internal OgcFilters.Filter2 Filter {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Filter is mapped into the ogc namespace while most Rule elements are in se; a
                // first read creates an empty Filter2 and sets FilterSpecified.
                if ((this.m_Filter == null)) {
                    this.m_Filter = new OgcFilters.Filter2();
                    this.FilterSpecified = true;
                }
                return this.m_Filter;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Filter = value;
                this.FilterSpecified = true;
            }
        }
        
        /// <summary>
        /// ElseFilter is also mapped into the ogc namespace; its flag is independent of
        /// FilterSpecified, so nothing here stops both being true at once.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(ElseFilterModel.ElseFilter), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc", ElementName="ElseFilter", IsNullable=false)]
        internal ElseFilterModel.ElseFilter ElseFilter {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates an empty ElseFilter and sets ElseFilterSpecified, exactly
                // as the Filter getter does.
                if ((this.m_ElseFilter == null)) {
                    this.m_ElseFilter = new ElseFilterModel.ElseFilter();
                    this.ElseFilterSpecified = true;
                }
                return this.m_ElseFilter;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_ElseFilter = value;
                this.ElseFilterSpecified = true;
            }
        }
        
        /// <summary>
        /// The cutoff for features to be shown in a particular rule.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="MinScaleDenominator", IsNullable=false)]
        internal double MinScaleDenominator {
            // Returns 0.0 when never set, the same as an explicit 0, so read
            // MinScaleDenominatorSpecified to tell them apart.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_MinScaleDenominator;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Any assigned value sets the flag: MinScaleDenominator = 0 leaves 0.0 stored with
                // the flag true, marking 0 as given rather than absent.
                this.m_MinScaleDenominator = value;
                this.MinScaleDenominatorSpecified = true;
            }
        }
        
        /// <summary>
        /// The cutoff for features to be shown in a particular rule.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="MaxScaleDenominator", IsNullable=false)]
        internal double MaxScaleDenominator {
            // Like the minimum, this returns 0.0 when unset; only MaxScaleDenominatorSpecified
            // shows whether a bound was given.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_MaxScaleDenominator;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // The setters do not compare the two bounds: Min = 50000 and Max = 10000 are both
                // stored as given.
                this.m_MaxScaleDenominator = value;
                this.MaxScaleDenominatorSpecified = true;
            }
        }
        
        /// <summary>
        /// PointSymbolizer, LineSymbolizer, PolygonSymbolizer, TextSymbolizer,
        /// and RasterSymbolizer encapsulate the stylistic parameters for
        /// point, curve, surface, text, and imagery data respectively. At least one
        /// Symbolizer element should be present. Multiple symbolizers are used
        /// to build up "layered" graphics, or to apply a single Symbolizer to different
        /// geometry properties.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Styling.Lines.LineSymbolizer), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="LineSymbolizer", IsNullable=false)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeRasterSymbolizers.RasterSymbolizer), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="RasterSymbolizer", IsNullable=false)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Styling.Polygons.PolygonSymbolizer), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="PolygonSymbolizer", IsNullable=false)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Symbology.Symbolizers.PointSymbolizer), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="PointSymbolizer", IsNullable=false)]
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SymbolizerModel.TextSymbolizer), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="TextSymbolizer", IsNullable=false)]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute(MemberName="SymbolizerSelections")]
        internal OpenGis.Se.Symbolizers.BaseSymbolizer[] Symbolizers {
            // The five XmlElement attributes map each item's runtime type to an element name, so a
            // LineSymbolizer item is written as a LineSymbolizer element in the se namespace;
            // array order is kept. Returns null until set.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Symbolizers;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // SymbolizersSpecified becomes true even when null or an empty array is assigned.
                this.m_Symbolizers = value;
                this.SymbolizersSpecified = true;
            }
        }
        
        /// <summary>
        /// No field is initialised here, so every Specified flag starts false, the scale bounds are
        /// 0.0 and Symbolizers is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rule() {
            App.Startup2.NoOpHelper.Initialize();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Rule() {
            // Validates the license for Rule once per type before first use.
            System.ComponentModel.LicenseManager.Validate(typeof(Rule));
        }
    }
}
namespace ShadedReliefModel {
    using System.Xml.Serialization;
    
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ShadedRelief", Namespace="http://www.opengis.net/se")]
    internal class ShadedRelief {
        
        /// <summary>
        /// Defaults to false until assigned.
        /// </summary>
        private bool m_BrightnessOnly;
        
        /// <summary>
        /// Defaults to 0.0 until assigned; the setter stores any value as given.
        /// </summary>
        private double m_ReliefFactor;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="BrightnessOnly", IsNullable=false)]
        internal bool BrightnessOnly {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_BrightnessOnly;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_BrightnessOnly = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se", ElementName="ReliefFactor", IsNullable=false)]
        internal double ReliefFactor {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_ReliefFactor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_ReliefFactor = value;
            }
        }
        
        /// <summary>
        /// Leaves BrightnessOnly false and ReliefFactor 0.0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ShadedRelief() {
            App.Startup2.NoOpHelper.Initialize();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ShadedRelief() {
            // Validates the license for ShadedRelief once per type before first use.
            System.ComponentModel.LicenseManager.Validate(typeof(ShadedRelief));
        }
    }
}
namespace OpenGis.Sld.Sources {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Mapped as the SLD type in the mapcontext namespace; each of its six members has its own
    /// Specified flag, set by its setter and, for the four object members, by the first getter
    /// read.
    /// </summary>
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SLD", Namespace="http://tempuri.org/mapcontext")]
    internal class MapLayer {
        
        /// <summary>
        /// Set only by the Name setter, since the Name getter creates nothing.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool NameSpecified;
        
        private string m_Name;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool TitleSpecified;
        
        private string m_Title;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LegendUrlSpecified;
        
        private MapContextModel.MapUrl m_LegendUrl;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourceSpecified;
        
        private OnlineResources.OnlineResource2 m_OnlineResource;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool StyledLayerDescriptorSpecified;
        
        private OpenGis.Sld.Descriptors.StyledLayerDescriptor m_StyledLayerDescriptor;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FeatureTypeStyleSpecified;
        
        private FeatureStyles.FeatureTypeStyle m_FeatureTypeStyle;
        
        /// <summary>
        /// Name, Title, LegendURL, OnlineResource and FeatureTypeStyle are unqualified elements in
        /// the mapcontext namespace, while StyledLayerDescriptor alone is qualified in the sld
        /// namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="Name", DataType="string", IsNullable=false)]
        internal string Name {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Name;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Assigning null still sets NameSpecified, leaving the flag true with a null name.
                this.m_Name = value;
                this.NameSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="Title", DataType="string", IsNullable=false)]
        internal string Title {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Title;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Same as Name: any assignment, null included, sets TitleSpecified.
                this.m_Title = value;
                this.TitleSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContextModel.MapUrl), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="LegendURL", IsNullable=false)]
        internal MapContextModel.MapUrl LegendUrl {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read creates an empty MapUrl and sets LegendUrlSpecified, so
                // inspecting the property marks it present.
                if ((this.m_LegendUrl == null)) {
                    this.m_LegendUrl = new MapContextModel.MapUrl();
                    this.LegendUrlSpecified = true;
                }
                return this.m_LegendUrl;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_LegendUrl = value;
                this.LegendUrlSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResources.OnlineResource2), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="OnlineResource", IsNullable=false)]
        internal OnlineResources.OnlineResource2 OnlineResource {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Unlike MapServer2's OnlineResource, this lazy getter also sets
                // OnlineResourceSpecified when it creates the default, and the mapping uses
                // IsNullable=false.
                if ((this.m_OnlineResource == null)) {
                    this.m_OnlineResource = new OnlineResources.OnlineResource2();
                    this.OnlineResourceSpecified = true;
                }
                return this.m_OnlineResource;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_OnlineResource = value;
                this.OnlineResourceSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OpenGis.Sld.Descriptors.StyledLayerDescriptor), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld", ElementName="StyledLayerDescriptor", IsNullable=false)]
        internal OpenGis.Sld.Descriptors.StyledLayerDescriptor StyledLayerDescriptor {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read creates an empty StyledLayerDescriptor and marks
                // StyledLayerDescriptorSpecified true.
                if ((this.m_StyledLayerDescriptor == null)) {
                    this.m_StyledLayerDescriptor = new OpenGis.Sld.Descriptors.StyledLayerDescriptor();
                    this.StyledLayerDescriptorSpecified = true;
                }
                return this.m_StyledLayerDescriptor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_StyledLayerDescriptor = value;
                this.StyledLayerDescriptorSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(FeatureStyles.FeatureTypeStyle), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext", ElementName="FeatureTypeStyle", IsNullable=false)]
        internal FeatureStyles.FeatureTypeStyle FeatureTypeStyle {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read creates an empty FeatureTypeStyle and sets its flag; nothing here
                // keeps it from being flagged together with StyledLayerDescriptor.
                if ((this.m_FeatureTypeStyle == null)) {
                    this.m_FeatureTypeStyle = new FeatureStyles.FeatureTypeStyle();
                    this.FeatureTypeStyleSpecified = true;
                }
                return this.m_FeatureTypeStyle;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_FeatureTypeStyle = value;
                this.FeatureTypeStyleSpecified = true;
            }
        }
        
        /// <summary>
        /// Sets no fields, so every Specified flag starts false and every member null until set or
        /// read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MapLayer() {
            App.Startup2.NoOpHelper.Initialize();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MapLayer() {
            // Validates the license for MapLayer once per type before first use; a thrown
            // exception makes every later use of the type fail.
            System.ComponentModel.LicenseManager.Validate(typeof(MapLayer));
        }
    }
}
