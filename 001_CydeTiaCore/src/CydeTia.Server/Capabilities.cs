namespace CydeTia.MyWFS
{
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.opengis.net/wfs")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    public class XlinkPropertyName
    {

        private string traverseXlinkDepthField;

        private string traverseXlinkExpiryField;

        private string valueField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static XlinkPropertyName()
        {
            LicenseManager.Validate(typeof(XlinkPropertyName));
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string traverseXlinkDepth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.traverseXlinkDepthField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.traverseXlinkDepthField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "positiveInteger")]
        public string traverseXlinkExpiry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.traverseXlinkExpiryField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.traverseXlinkExpiryField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.valueField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "GetCapabilitiesType", Namespace = "http://www.opengis.net/wfs")]
    [System.Xml.Serialization.XmlRootAttribute("GetCapabilities", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    public class GetCapabilitiesType1 : GetCapabilitiesType
    {

        private string serviceField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GetCapabilitiesType1()
        {
            LicenseManager.Validate(typeof(GetCapabilitiesType1));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetCapabilitiesType1()
        {
            this.serviceField = "WFS";
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("WFS")]
        public string service
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.serviceField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.serviceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/ows")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GetCapabilitiesType1))]
    public class GetCapabilitiesType
    {

        private List<string> acceptVersionsField;

        private List<string> sectionsField;

        private List<string> acceptFormatsField;

        private string updateSequenceField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GetCapabilitiesType()
        {
            LicenseManager.Validate(typeof(GetCapabilitiesType));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetCapabilitiesType()
        {
            this.acceptFormatsField = new List<string>();
            this.sectionsField = new List<string>();
            this.acceptVersionsField = new List<string>();
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Version", IsNullable = false)]
        public List<string> AcceptVersions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.acceptVersionsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.acceptVersionsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Section", IsNullable = false)]
        public List<string> Sections
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.sectionsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.sectionsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("OutputFormat", IsNullable = false)]
        public List<string> AcceptFormats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.acceptFormatsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.acceptFormatsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string updateSequence
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.updateSequenceField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.updateSequenceField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/wfs")]
    [System.Xml.Serialization.XmlRootAttribute("WFS_Capabilities", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    public class WFS_CapabilitiesType : CapabilitiesBaseType
    {

        private FeatureTypeListType featureTypeListField;

        private List<GMLObjectTypeType> serversGMLObjectTypeListField;

        private List<GMLObjectTypeType> supportsGMLObjectTypeListField;

        private Filter_Capabilities filter_CapabilitiesField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static WFS_CapabilitiesType()
        {
            LicenseManager.Validate(typeof(WFS_CapabilitiesType));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WFS_CapabilitiesType()
        {
            this.filter_CapabilitiesField = new Filter_Capabilities();
            this.supportsGMLObjectTypeListField = new List<GMLObjectTypeType>();
            this.serversGMLObjectTypeListField = new List<GMLObjectTypeType>();
            this.featureTypeListField = new FeatureTypeListType();
        }

        public FeatureTypeListType FeatureTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.featureTypeListField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.featureTypeListField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("GMLObjectType", IsNullable = false)]
        public List<GMLObjectTypeType> ServesGMLObjectTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.serversGMLObjectTypeListField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.serversGMLObjectTypeListField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("GMLObjectType", IsNullable = false)]
        public List<GMLObjectTypeType> SupportsGMLObjectTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.supportsGMLObjectTypeListField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.supportsGMLObjectTypeListField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.opengis.net/ogc")]
        public Filter_Capabilities Filter_Capabilities
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.filter_CapabilitiesField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.filter_CapabilitiesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/wfs")]
    [System.Xml.Serialization.XmlRootAttribute("FeatureTypeList", Namespace = "http://www.opengis.net/wfs", IsNullable = false)]
    public class FeatureTypeListType
    {

        private List<OperationType> operationsField;

        private List<FeatureTypeType> featureTypeField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FeatureTypeListType()
        {
            LicenseManager.Validate(typeof(FeatureTypeListType));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FeatureTypeListType()
        {
            this.featureTypeField = new List<FeatureTypeType>();
            this.operationsField = new List<OperationType>();
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Operation", IsNullable = false)]
        public List<OperationType> Operations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.operationsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.operationsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("FeatureType")]
        public List<FeatureTypeType> FeatureType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.featureTypeField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.featureTypeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/wfs")]
    public class FeatureTypeType
    {

        private System.Xml.XmlQualifiedName nameField;

        private string titleField;

        private string abstractField;

        private List<KeywordsType> keywordsField;

        private object[] itemsField;

        private ItemsChoiceType13[] itemsElementNameField;

        private List<OperationType> operationsField;

        private OutputFormatListType outputFormatsField;

        private List<WGS84BoundingBoxType> wGS84BoundingBoxField;

        private List<MetadataURLType> metadataURLField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FeatureTypeType()
        {
            LicenseManager.Validate(typeof(FeatureTypeType));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FeatureTypeType()
        {
            this.metadataURLField = new List<MetadataURLType>();
            this.wGS84BoundingBoxField = new List<WGS84BoundingBoxType>();
            this.outputFormatsField = new OutputFormatListType();
            this.operationsField = new List<OperationType>();
            this.keywordsField = new List<KeywordsType>();
        }

        public System.Xml.XmlQualifiedName Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.nameField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.nameField = value;
            }
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.titleField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.titleField = value;
            }
        }

        public string Abstract
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.abstractField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.abstractField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Keywords", Namespace = "http://www.opengis.net/ows")]
        public List<KeywordsType> Keywords
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.keywordsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.keywordsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("DefaultSRS", typeof(string), DataType = "anyURI")]
        [System.Xml.Serialization.XmlElementAttribute("NoSRS", typeof(FeatureTypeTypeNoSRS))]
        [System.Xml.Serialization.XmlElementAttribute("OtherSRS", typeof(string), DataType = "anyURI")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.itemsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType13[] ItemsElementName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.itemsElementNameField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.itemsElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Operation", IsNullable = false)]
        public List<OperationType> Operations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.operationsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.operationsField = value;
            }
        }

        public OutputFormatListType OutputFormats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.outputFormatsField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.outputFormatsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("WGS84BoundingBox", Namespace = "http://www.opengis.net/ows")]
        public List<WGS84BoundingBoxType> WGS84BoundingBox
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.wGS84BoundingBoxField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.wGS84BoundingBoxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("MetadataURL")]
        public List<MetadataURLType> MetadataURL
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.metadataURLField;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.metadataURLField = value;
            }
        }
    }
}
