/*
 * Data classes that map the XML of portrayal styles (external graphics, feature-type constraints,
 * feature-type styles, fills, comparison filters and fonts) to objects. XmlSerializer attributes
 * give each member its element or attribute name and namespace. Most object and list properties
 * are paired with an XmlIgnore'd ...Specified flag. The getter builds an empty value on first read
 * and raises that flag, and the setter raises it for any value, so the flag shows that the member
 * was touched, not that it holds content. Each class has a static constructor that runs
 * LicenseManager.Validate, so first use of a type depends on the licence check passing.
 * Doc-comment warning 1591 is suppressed for these classes and restored after them.
 */
#pragma warning disable 1591
namespace ExternalGraphics {
    
    
    /// <summary>
    /// Maps se:ExternalGraphic, a graphic given by reference (OnlineResource) or inline
    /// (InlineContent), plus a Format string and any number of ColorReplacement entries. The class
    /// does not check which source is in use, and reading either getter creates that source.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ExternalGraphic", Namespace="http://www.opengis.net/se")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class ExternalGraphic {
        
        /// <summary>
        /// Raised by the OnlineResource getter when it creates the object and by every set. This
        /// class never clears it, so it stays true even after the property is set to null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourceSpecified;
        
        /// <summary>
        /// Stays null until the property is first read or assigned.
        /// </summary>
        private OnlineResources.OnlineResource2 onlineResourceField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool InlineContentSpecified;

        private Styling.Content.InlineContent inlineContentField;

        private string formatField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ColorReplacementsSpecified;

        private System.Collections.Generic.List<SeRecodes.Recode> colorReplacementsField;
        
        /// <summary>
        /// With IsNullable=false the serializer leaves the element out when the value is null
        /// instead of writing an xsi:nil element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResources.OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OnlineResources.OnlineResource2 OnlineResource {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Lazy creation: the first read on a fresh instance stores a new empty
                // OnlineResource2 and marks it specified. For example, testing
                // graphic.OnlineResource == null is never true, and it leaves
                // OnlineResourceSpecified set.
                if ((this.onlineResourceField == null)) {
                    this.onlineResourceField = new OnlineResources.OnlineResource2();
                    this.OnlineResourceSpecified = true;
                }
                return this.onlineResourceField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Null is stored as given, yet the flag is still raised; the next get replaces the
                // null with a new empty object.
                this.onlineResourceField = value;
                this.OnlineResourceSpecified = true;
            }
        }
        
        /// <summary>
        /// Same lazy pattern as OnlineResource, so reading InlineContent also makes it count as
        /// present.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Styling.Content.InlineContent), ElementName="InlineContent", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Styling.Content.InlineContent InlineContent {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates an empty InlineContent and raises InlineContentSpecified.
                if ((this.inlineContentField == null)) {
                    this.inlineContentField = new Styling.Content.InlineContent();
                    this.InlineContentSpecified = true;
                }
                return this.inlineContentField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Assigning null still marks the member specified.
                this.inlineContentField = value;
                this.InlineContentSpecified = true;
            }
        }
        
        /// <summary>
        /// Format has no flag and no lazy creation. It stays null until assigned, and while it is
        /// null no Format element is written.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Format", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string Format {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.formatField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.formatField = value;
            }
        }
        
        /// <summary>
        /// Each Recode in the list becomes its own ColorReplacement element directly under
        /// ExternalGraphic, with no wrapping element; an empty list writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeRecodes.Recode), ElementName="ColorReplacement", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SeRecodes.Recode> ColorReplacements {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Lets callers add replacements without first assigning a list; the first read
                // creates the list and raises ColorReplacementsSpecified.
                if ((this.colorReplacementsField == null)) {
                    this.colorReplacementsField = new System.Collections.Generic.List<SeRecodes.Recode>();
                    this.ColorReplacementsSpecified = true;
                }
                return this.colorReplacementsField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // A replacing list is stored as given, null included, and the flag is raised
                // either way.
                this.colorReplacementsField = value;
                this.ColorReplacementsSpecified = true;
            }
        }

         /// <summary>
         /// Runs once, before the first instance is made or any static member is used.
         /// LicenseManager.Validate throws a LicenseException when the provider named in
         /// LicenseProviderAttribute grants no licence. An exception from a static constructor
         /// surfaces as TypeInitializationException, and the type then stays unusable for the rest
         /// of the app domain.
         /// </summary>
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ExternalGraphic() {
            System.ComponentModel.LicenseManager.Validate(typeof(ExternalGraphic));
        }
    }
}

namespace FeatureTypeConstraints {
    
    
    /// <summary>
    /// Maps sld:FeatureTypeConstraint, whose child elements are qualified in the sld namespace
    /// rather than se. It names a feature type and can narrow it with one Filter2 and a list of
    /// Extent entries.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="FeatureTypeConstraint", Namespace="http://www.opengis.net/sld")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class FeatureTypeConstraint {
        
        /// <summary>
        /// No Specified flag goes with this value; it is omitted while null.
        /// </summary>
        private string featureTypeNameField;

        /// <summary>
        /// Raised by the Filter getter on creation and by every set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FilterSpecified;
        
        private OgcFilters.Filter2 filterField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ExtentSpecified;

        private System.Collections.Generic.List<ExtentModel.Extent> extentField;
        
        /// <summary>
        /// DataType="string" maps the value to xs:string, so the text is written unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="FeatureTypeName", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string FeatureTypeName {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.featureTypeNameField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.featureTypeNameField = value;
            }
        }
        
        /// <summary>
        /// Reading Filter on a fresh constraint returns a new Filter2 whose FilterExpression is
        /// still null, and it sets FilterSpecified. The result is a filter element that holds no
        /// comparison.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Filter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal OgcFilters.Filter2 Filter {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Lazy creation, the same rule as in the other classes here: inspecting the
                // property is enough to create it.
                if ((this.filterField == null)) {
                    this.filterField = new OgcFilters.Filter2();
                    this.FilterSpecified = true;
                }
                return this.filterField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.filterField = value;
                this.FilterSpecified = true;
            }
        }
        
        /// <summary>
        /// Each Extent is written as a repeated sld:Extent element without a wrapper. Reading the
        /// property on a fresh object creates an empty list and raises ExtentSpecified.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Extent", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<ExtentModel.Extent> Extent {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates the list so callers can call Add on it at once.
                if ((this.extentField == null)) {
                    this.extentField = new System.Collections.Generic.List<ExtentModel.Extent>();
                    this.ExtentSpecified = true;
                }
                return this.extentField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.extentField = value;
                this.ExtentSpecified = true;
            }
        }

         /// <summary>
         /// Same licence check as the other classes; it fails the first use of
         /// FeatureTypeConstraint if no licence is granted.
         /// </summary>
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static FeatureTypeConstraint() {
            System.ComponentModel.LicenseManager.Validate(typeof(FeatureTypeConstraint));
        }
    }
}

namespace FeatureStyles {
    
    
    /// <summary>
    /// Maps se:FeatureTypeStyle: a version attribute, an optional name, description and feature
    /// type name, plus repeated SemanticTypeIdentifier, OnlineResource and Rule elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="FeatureTypeStyle", Namespace="http://www.opengis.net/se")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class FeatureTypeStyle {
        
        private string versionField;
        
        /// <summary>
        /// Backing field for Name; it has no Specified flag, so Name is omitted only while null.
        /// </summary>
        private string m_Name;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionSpecified;
        
        private DescriptionModel.Description descriptionField;

        private string featureTypeNameField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SemanticTypeIdentifiersSpecified;

        private System.Collections.Generic.List<string> semanticTypeIdentifiersField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourcesSpecified;

        /// <summary>
        /// global:: is needed here and in the property below. Inside this class the simple name
        /// OnlineResources binds to the property of that name, so the namespace has to be reached
        /// from the global root.
        /// </summary>
        private System.Collections.Generic.List<global::OnlineResources.OnlineResource2> onlineResourcesField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool RulesSpecified;

        private System.Collections.Generic.List<SymbologyRules.Rule> rulesField;
        
        /// <summary>
        /// Written as an unqualified version attribute on the element, not as a child element;
        /// while null, no attribute is written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        internal string Version {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.versionField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string Name {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.m_Name;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.m_Name = value;
            }
        }
        
        /// <summary>
        /// Description follows the lazy pattern, so reading it creates an empty Description and
        /// raises DescriptionSpecified.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(DescriptionModel.Description), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal DescriptionModel.Description Description {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creation here is why a null check on Description never succeeds.
                if ((this.descriptionField == null)) {
                    this.descriptionField = new DescriptionModel.Description();
                    this.DescriptionSpecified = true;
                }
                return this.descriptionField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.descriptionField = value;
                this.DescriptionSpecified = true;
            }
        }

        /// <summary>
        /// Plain string element in the se namespace, with no flag; it is omitted while null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="FeatureTypeName", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string FeatureTypeName {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.featureTypeNameField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.featureTypeNameField = value;
            }
        }
        
        /// <summary>
        /// Each string becomes a separate SemanticTypeIdentifier element; the list itself has no
        /// wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="SemanticTypeIdentifier", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<string> SemanticTypeIdentifiers {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates the list and raises SemanticTypeIdentifiersSpecified.
                if ((this.semanticTypeIdentifiersField == null)) {
                    this.semanticTypeIdentifiersField = new System.Collections.Generic.List<string>();
                    this.SemanticTypeIdentifiersSpecified = true;
                }
                return this.semanticTypeIdentifiersField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.semanticTypeIdentifiersField = value;
                this.SemanticTypeIdentifiersSpecified = true;
            }
        }
        
        /// <summary>
        /// Same repeated-element mapping as the other lists. Each OnlineResource2 here is written
        /// as its own se:OnlineResource child.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<global::OnlineResources.OnlineResource2> OnlineResources {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates the list and raises OnlineResourcesSpecified.
                if ((this.onlineResourcesField == null)) {
                    this.onlineResourcesField = new System.Collections.Generic.List<global::OnlineResources.OnlineResource2>();
                    this.OnlineResourcesSpecified = true;
                }
                return this.onlineResourcesField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.onlineResourcesField = value;
                this.OnlineResourcesSpecified = true;
            }
        }
        
        /// <summary>
        /// Typical use is style.Rules.Add(rule). On a fresh style, that first read creates the list
        /// and sets RulesSpecified, and the rule is written as one se:Rule child.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Rule", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SymbologyRules.Rule> Rules {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creating the list on read means callers never receive null from Rules.
                if ((this.rulesField == null)) {
                    this.rulesField = new System.Collections.Generic.List<SymbologyRules.Rule>();
                    this.RulesSpecified = true;
                }
                return this.rulesField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // An assigned list is stored without being copied, so later changes to the
                // caller's list show up here.
                this.rulesField = value;
                this.RulesSpecified = true;
            }
        }

         /// <summary>
         /// Licence check for FeatureTypeStyle, with the same failure behaviour as the other static
         /// constructors.
         /// </summary>
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static FeatureTypeStyle() {
            System.ComponentModel.LicenseManager.Validate(typeof(FeatureTypeStyle));
        }
    }
}

namespace Fills {
    
    
    /// <summary>
    /// Maps se:Fill, which holds an optional GraphicFill and a list of SvgParameter entries.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Fill", Namespace="http://www.opengis.net/se")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Fill {
        
        /// <summary>
        /// To tell whether a graphic fill was given without creating one, read this flag rather
        /// than the GraphicFill property.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicFillSpecified;
        
        private OpenGis.Se.Fills.GraphicFill graphicFillField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SvgParametersSpecified;

        private System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter> svgParametersField;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OpenGis.Se.Fills.GraphicFill), ElementName="GraphicFill", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OpenGis.Se.Fills.GraphicFill GraphicFill {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Reading GraphicFill creates an empty GraphicFill and raises
                // GraphicFillSpecified, so code that only inspects it turns the fill into a
                // graphic fill.
                if ((this.graphicFillField == null)) {
                    this.graphicFillField = new OpenGis.Se.Fills.GraphicFill();
                    this.GraphicFillSpecified = true;
                }
                return this.graphicFillField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Null is accepted, and the flag is still raised.
                this.graphicFillField = value;
                this.GraphicFillSpecified = true;
            }
        }
        
        /// <summary>
        /// Each SvgParameter becomes a separate se:SvgParameter child of the fill.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OpenGis.Se.Parameters.SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter> SvgParameters {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A first read creates the list and raises SvgParametersSpecified.
                if ((this.svgParametersField == null)) {
                    this.svgParametersField = new System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter>();
                    this.SvgParametersSpecified = true;
                }
                return this.svgParametersField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.svgParametersField = value;
                this.SvgParametersSpecified = true;
            }
        }

         /// <summary>
         /// Licence check for Fill, run once before first use.
         /// </summary>
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Fill() {
            System.ComponentModel.LicenseManager.Validate(typeof(Fill));
        }
    }
}

namespace OgcFilters {
    
    
     // Nine comparison operator classes are registered in three places: XmlInclude for
     // XmlSerializer, KnownType for the data-contract serializer, and an XmlElement mapping on
     // FilterExpression. A new operator type has to be added to all three, or a serializer lacking
     // the entry will not recognise it behind the base-typed property.
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ogc.Filters.NotEqual.PropertyIsNotEqualToFilter))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ogc.Filters.NotEqual.PropertyIsNotEqualToFilter))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.Between.PropertyIsBetween))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ogc.Filters.Null.PropertyIsNullFilter))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.Equality.PropertyIsEqualTo))]
     [System.Xml.Serialization.XmlTypeAttribute(TypeName="Filter", Namespace="http://www.opengis.net/ogc")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.GreaterOrEqual.PropertyIsGreaterThanOrEqualTo))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.Less.PropertyIsLessThan))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.Greater.PropertyIsGreaterThan))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.Between.PropertyIsBetween))]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Filters.LessOrEqual.PropertyIsLessThanOrEqualTo))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ogc.Filters.Null.PropertyIsNullFilter))]
    [System.Runtime.Serialization.DataContractAttribute()]
     [System.Runtime.Serialization.KnownTypeAttribute(typeof(Ogc.Filters.Like.PropertyIsLikeFilter))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Ogc.Filters.Like.PropertyIsLikeFilter))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.LessOrEqual.PropertyIsLessThanOrEqualTo))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.Greater.PropertyIsGreaterThan))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.Equality.PropertyIsEqualTo))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.Less.PropertyIsLessThan))]
     [System.Xml.Serialization.XmlIncludeAttribute(typeof(Filters.GreaterOrEqual.PropertyIsGreaterThanOrEqualTo))]
    internal class Filter2 {
        
        // Only the FilterExpression setter raises this flag. Unlike the lazy properties elsewhere,
        // the getter creates nothing.
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool FilterExpressionSpecified;
        
        // XmlIgnore keeps this out of the XML, while DataMember includes it in the data-contract
        // form. This class never assigns it.
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal noB6BnCEtaoKnACEU1x.ResourceId FilterType;
        
        // Holds one comparison typed as the shared base class; its runtime subtype decides which
        // element name is used.
        private FilterOperators.BaseComparisonOps filterExpressionField;

         // Leaves FilterExpression null and both flags at their defaults.
         // FeatureTypeConstraint.Filter gets an empty filter this way.
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Filter2() {
        }

        // The serializer picks the element name from the runtime type of the value. For example, a
        // Filters.Equality.PropertyIsEqualTo instance is written as ogc:PropertyIsEqualTo, and
        // reading ogc:PropertyIsBetween yields a Filters.Between.PropertyIsBetween.
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsGreaterThan", Type=typeof(Filters.Greater.PropertyIsGreaterThan), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsNull", Type=typeof(Ogc.Filters.Null.PropertyIsNullFilter), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLike", Type=typeof(Ogc.Filters.Like.PropertyIsLikeFilter), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsEqualTo", Type=typeof(Filters.Equality.PropertyIsEqualTo), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsGreaterThanOrEqualTo", Type=typeof(Filters.GreaterOrEqual.PropertyIsGreaterThanOrEqualTo), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsNotEqualTo", Type=typeof(Ogc.Filters.NotEqual.PropertyIsNotEqualToFilter), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLessThan", Type=typeof(Filters.Less.PropertyIsLessThan), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLessThanOrEqualTo", Type=typeof(Filters.LessOrEqual.PropertyIsLessThanOrEqualTo), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsBetween", Type=typeof(Filters.Between.PropertyIsBetween), IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute(MemberName="FilterSelection")]
        internal FilterOperators.BaseComparisonOps FilterExpression {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Returns null until a value is set, so callers must check for null before use.
                return this.filterExpressionField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Raises the flag for any value, including null.
                this.filterExpressionField = value;
                this.FilterExpressionSpecified = true;
            }
        }

         // Licence check for Filter2; it also guards the filter created by
         // FeatureTypeConstraint.Filter.
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Filter2() {
            System.ComponentModel.LicenseManager.Validate(typeof(Filter2));
        }
    }
}

namespace Fonts {
    
    
    /// <summary>
    /// Maps se:Font, which carries all of its settings as a list of SvgParameter elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Font", Namespace="http://www.opengis.net/se")]
    [System.Serializable()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Font {
        
        /// <summary>
        /// Raised by the SvgParameters getter on creation and by every set; this class never clears
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SvgParametersSpecified;

        private System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter> svgParametersField;
        
        /// <summary>
        /// Each SvgParameter is written as a separate se:SvgParameter child of the font.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OpenGis.Se.Parameters.SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter> SvgParameters {
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Same lazy pattern as Fill.SvgParameters: the first read creates the list and
                // raises SvgParametersSpecified.
                if ((this.svgParametersField == null)) {
                    this.svgParametersField = new System.Collections.Generic.List<OpenGis.Se.Parameters.SvgParameter>();
                    this.SvgParametersSpecified = true;
                }
                return this.svgParametersField;
            }
             [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // An assigned list is stored as given, null included, and the flag is raised
                // either way.
                this.svgParametersField = value;
                this.SvgParametersSpecified = true;
            }
        }

         /// <summary>
         /// Licence check for Font, run once before first use.
         /// </summary>
         [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Font() {
            System.ComponentModel.LicenseManager.Validate(typeof(Font));
        }
    }
}
#pragma warning restore 1591
