/*
 * Holds one SLD entry of a map context document as an XML-mapped object: a name and title plus
 * four nested objects for a legend URL, an online resource, a styled layer descriptor and a
 * feature type style. Each property keeps a private backing field and a paired internal XmlIgnore
 * flag that records it was touched, and every setter raises that flag. The four object getters
 * create an empty instance on first read when the field is null and raise the flag then too, so a
 * first read counts as a change. A static constructor runs a license check before the type is
 * first used.
 */
using System.Xml.Serialization;
using System.Xml;

namespace SldModel {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SLD", Namespace="http://tempuri.org/mapcontext")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class MapContextSld {
        /// <summary>
        /// Change flags are kept out of the XML by XmlIgnore. They start false, and nothing in this
        /// class clears them, so once set they stay set for the object's lifetime.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FeatureTypeStyleChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LegendUrlChanged;
        
        private Se.Styling.FeatureTypeStyle m_FeatureTypeStyle;
        
        private MapContext.Resources.MapContextUrl m_LegendUrl;
        
        private string m_Name;
        
        private XlinkTypes.OnlineResource2 m_OnlineResource;
        
        private LayerDescriptorModel.StyledLayerDescriptor m_StyledLayerDescriptor;
        
        private string m_Title;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool NameChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourceChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool StyledLayerDescriptorChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool TitleChanged;

        /// <summary>
        /// Name and Title have no lazy creation: the getter returns null until a value is assigned,
        /// and assigning null still sets the flag.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
                this.NameChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Title", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Title {
            get {
                return this.m_Title;
            }
            set {
                this.m_Title = value;
                this.TitleChanged = true;
            }
        }
        
        /// <summary>
        /// Reading LegendUrl on a new object allocates an empty MapContextUrl and sets
        /// LegendUrlChanged, even though the caller assigned nothing, so code that checks the flag
        /// sees a first read the same as a write. Later reads return that same instance.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContext.Resources.MapContextUrl), ElementName="LegendURL", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal MapContext.Resources.MapContextUrl LegendUrl {
            get {
                if ((this.m_LegendUrl == null)) {
                    this.m_LegendUrl = new MapContext.Resources.MapContextUrl();
                    this.LegendUrlChanged = true;
                }
                return this.m_LegendUrl;
            }
            set {
                this.m_LegendUrl = value;
                this.LegendUrlChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(XlinkTypes.OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal XlinkTypes.OnlineResource2 OnlineResource {
            get {
                if ((this.m_OnlineResource == null)) {
                    this.m_OnlineResource = new XlinkTypes.OnlineResource2();
                    this.OnlineResourceChanged = true;
                }
                return this.m_OnlineResource;
            }
            set {
                this.m_OnlineResource = value;
                this.OnlineResourceChanged = true;
            }
        }
        
        /// <summary>
        /// Unlike the other elements here, StyledLayerDescriptor is mapped as a qualified element
        /// in the SLD namespace, not the map context namespace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(LayerDescriptorModel.StyledLayerDescriptor), ElementName="StyledLayerDescriptor", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal LayerDescriptorModel.StyledLayerDescriptor StyledLayerDescriptor {
            get {
                if ((this.m_StyledLayerDescriptor == null)) {
                    this.m_StyledLayerDescriptor = new LayerDescriptorModel.StyledLayerDescriptor();
                    this.StyledLayerDescriptorChanged = true;
                }
                return this.m_StyledLayerDescriptor;
            }
            set {
                this.m_StyledLayerDescriptor = value;
                this.StyledLayerDescriptorChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Se.Styling.FeatureTypeStyle), ElementName="FeatureTypeStyle", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal Se.Styling.FeatureTypeStyle FeatureTypeStyle {
            get {
                if ((this.m_FeatureTypeStyle == null)) {
                    this.m_FeatureTypeStyle = new Se.Styling.FeatureTypeStyle();
                    this.FeatureTypeStyleChanged = true;
                }
                return this.m_FeatureTypeStyle;
            }
            set {
                this.m_FeatureTypeStyle = value;
                this.FeatureTypeStyleChanged = true;
            }
        }

        /// <summary>
        /// The type initializer calls LicenseManager.Validate once, before the first instance or
        /// static access. If validation throws, type initialization fails and every later use of
        /// MapContextSld throws TypeInitializationException.
        /// </summary>
        static MapContextSld() {
            System.ComponentModel.LicenseManager.Validate(typeof(MapContextSld));
        }
    }
}
