/*
 * Maps one selected raster channel in the SE namespace to a source channel name and an optional
 * contrast enhancement, with no change tracking. A static constructor runs a license check before
 * first use.
 */
using System.Xml.Serialization;

namespace SldChannels {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SelectedChannel", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class SelectedChannel {
        
        private Se.ContrastEnhancement.ContrastEnhancement2 m_ContrastEnhancement;
        
        private string m_SourceChannelName;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="SourceChannelName", IsNullable=false, DataType="string", Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string SourceChannelName {
            get {
                return this.m_SourceChannelName;
            }
            set {
                this.m_SourceChannelName = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Se.ContrastEnhancement.ContrastEnhancement2), ElementName="ContrastEnhancement", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Se.ContrastEnhancement.ContrastEnhancement2 ContrastEnhancement {
            // The first read of ContrastEnhancement allocates an empty ContrastEnhancement2 and
            // keeps it, so this getter never returns null. SourceChannelName, by contrast, stays
            // null until it is assigned.
            get {
                if ((this.m_ContrastEnhancement == null)) {
                    this.m_ContrastEnhancement = new Se.ContrastEnhancement.ContrastEnhancement2();
                }
                return this.m_ContrastEnhancement;
            }
            set {
                this.m_ContrastEnhancement = value;
            }
        }

        /// <summary>
        /// If LicenseManager.Validate throws here, type initialization fails and later uses of
        /// SelectedChannel throw TypeInitializationException.
        /// </summary>
        static SelectedChannel() {
            System.ComponentModel.LicenseManager.Validate(typeof(SelectedChannel));
        }
    }
}
