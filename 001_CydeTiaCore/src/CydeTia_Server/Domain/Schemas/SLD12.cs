/*
 * Maps a server reference of a map context to XML: service, version and title become attributes,
 * and OnlineResource becomes a nillable child element. Unlike the other schema classes it keeps no
 * change flags, and a static constructor runs a license check before first use.
 */
using System.Xml.Serialization;

namespace MapContextServers {
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Server", Namespace="http://tempuri.org/mapcontext")]
    internal class MapServer2 {
        
        private XlinkTypes.OnlineResource2 m_OnlineResource;
        
        private ServiceTypes.OwsService m_Service;
        
        private string m_Title;
        
        private string m_Version;

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(XlinkTypes.OnlineResource2), ElementName="OnlineResource", IsNullable=true, Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal XlinkTypes.OnlineResource2 OnlineResource {
            get {
                // The conditional assignment stores a new empty OnlineResource2 when the field is
                // null and returns the stored value. Every read after the first therefore yields
                // the same instance, and the getter never returns null. Assigning null only lasts
                // until the next read.
                return this.m_OnlineResource = this.m_OnlineResource == null ? new XlinkTypes.OnlineResource2() : this.m_OnlineResource;
            }
            set {
                this.m_OnlineResource = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="service")]
        internal ServiceTypes.OwsService Service {
            get {
                return this.m_Service;
            }
            set {
                this.m_Service = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        internal string Version {
            get {
                return this.m_Version;
            }
            set {
                this.m_Version = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="title", DataType="string")]
        internal string Title {
            get {
                return this.m_Title;
            }
            set {
                this.m_Title = value;
            }
        }

        static MapServer2() {
            System.ComponentModel.LicenseManager.Validate(typeof(MapServer2));
        }
    }
}
