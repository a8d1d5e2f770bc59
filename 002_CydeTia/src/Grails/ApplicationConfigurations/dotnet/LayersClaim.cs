#pragma warning disable 1591

namespace Symbology.Markup
{
    
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Mark", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Mark {
        
        private string m_WellKnownName;
        
        /// <summary>
        /// WellKnownName has no companion flag and no lazy default, so it stays null until assigned
        /// and nothing records whether it was ever set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="WellKnownName", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string WellKnownName {
            get {
                return this.m_WellKnownName;
            }
            set {
                this.m_WellKnownName = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool onlineResourceSet;
        
        private OnlineResources.OnlineResource2 m_ExternalResource;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResources.OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal OnlineResources.OnlineResource2 ExternalResource {
            get {
                // Reading the property is enough to mark it as set: the first get on a null field
                // stores a fresh OnlineResource2 and raises onlineResourceSet, so code that only
                // inspects the element still flips the flag.
                if ((this.m_ExternalResource == null)) {
                    this.m_ExternalResource = new OnlineResources.OnlineResource2();
                    this.onlineResourceSet = true;
                }
                return this.m_ExternalResource;
            }
            set {
                // Assigning null still sets the flag; the next get then replaces the null with a
                // new empty instance while the flag stays true.
                this.m_ExternalResource = value;
                this.onlineResourceSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool inlineContentSet;
        
        private Styling.Content.InlineContent m_Content;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Styling.Content.InlineContent), ElementName="InlineContent", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Styling.Content.InlineContent Content {
            get {
                // Same lazy pattern as ExternalResource: the first read creates an empty
                // InlineContent and raises inlineContentSet.
                if ((this.m_Content == null)) {
                    this.m_Content = new Styling.Content.InlineContent();
                    this.inlineContentSet = true;
                }
                return this.m_Content;
            }
            set {
                this.m_Content = value;
                this.inlineContentSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool formatSet;
        
        private string m_Format;
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Format", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string Format {
            // No lazy default here: the getter returns null until assigned, and formatSet changes
            // only through the setter.
            get {
                return this.m_Format;
            }
            set {
                this.m_Format = value;
                this.formatSet = true;
            }
        }
        
        /// <summary>
        /// An int cannot be null, so MarkIndex reads 0 both before any assignment and after
        /// assigning 0; only this flag tells the two apart.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal bool markIndexSet;
        
        private int m_MarkIndex;
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="MarkIndex", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal int MarkIndex {
            get {
                return this.m_MarkIndex;
            }
            set {
                this.m_MarkIndex = value;
                this.markIndexSet = true;
            }
        }
        
        [System.Xml.Serialization.XmlIgnore()]
        internal bool fillSet;
        
        private Fills.Fill m_AreaFill;
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Fills.Fill), ElementName="Fill", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Fills.Fill AreaFill {
            get {
                // The first read of AreaFill creates an empty Fill and raises fillSet, the same as
                // an explicit assignment would.
                if ((this.m_AreaFill == null)) {
                    this.m_AreaFill = new Fills.Fill();
                    this.fillSet = true;
                }
                return this.m_AreaFill;
            }
            set {
                this.m_AreaFill = value;
                this.fillSet = true;
            }
        }
        
        /// <summary>
        /// LicenseManager.Validate throws LicenseException when no valid license is granted. Thrown
        /// from a static constructor, that surfaces as a TypeInitializationException at the first
        /// use of Mark, and the type stays unusable for the rest of the application domain.
        /// </summary>
        static Mark() {
            System.ComponentModel.LicenseManager.Validate(typeof(Mark));
        }
    }
}

#pragma warning restore 1591
