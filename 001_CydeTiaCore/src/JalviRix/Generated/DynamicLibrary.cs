/*
 * Holds the data of a Symbology Encoding Mark and of the XLink OnlineResource it can refer to, as
 * plain objects whose attributes name elements or attributes in the se and xlink namespaces.
 * Optional members have a companion bool ending in Specified. The setter always raises it, and for
 * reference types the getter raises it too when it finds the field null and creates an empty
 * instance. Each class runs a license check in its static constructor, so the first use of either
 * type can throw.
 */
namespace SeMarkTypes {
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Mark", Namespace="http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Mark {
        
        /// <summary>
        /// Raised by the Fill getter as well as its setter, so reading Fill on a fresh Mark creates
        /// an empty Fill and marks it present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FillSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FormatSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool InlineContentSpecified;
        
        private Se.Fills.Fill fillField;
        
        private string wellKnownNameField;

        /// <summary>
        /// Backing field of the InlineContent property.
        /// </summary>
        private StyleInlineContent.InlineContent anyField;

        private XlinkTypes.OnlineResource2 onlineResourceField;

        private string formatField;
        
        private int markIndexField;
        
        /// <summary>
        /// MarkIndex is an int that defaults to 0, so this flag is what tells an explicit index of
        /// 0 from an unset one; only the setter raises it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MarkIndexSpecified;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourceSpecified;

        /// <summary>
        /// Runs once, before the first use of Mark. LicenseManager.Validate throws LicenseException
        /// when no license is granted, which surfaces as TypeInitializationException and leaves the
        /// type unusable for the rest of the application domain.
        /// </summary>
        static Mark() {
            System.ComponentModel.LicenseManager.Validate(typeof(Mark));
        }

        /// <summary>
        /// WellKnownName has no Specified flag, so null alone means absent.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WellKnownName", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string WellKnownName {
            get {
                return this.wellKnownNameField;
            }
            set {
                this.wellKnownNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal XlinkTypes.OnlineResource2 OnlineResource {
            get {
                // A null field is replaced by an empty OnlineResource2 and flagged, so callers can
                // write mark.OnlineResource.Href directly, but any read marks the element present.
                if ((this.onlineResourceField == null)) {
                    this.onlineResourceField = new XlinkTypes.OnlineResource2();
                    this.OnlineResourceSpecified = true;
                }
                return this.onlineResourceField;
            }
            set {
                // The flag is raised even when value is null, so assigning null does not clear
                // OnlineResourceSpecified.
                this.onlineResourceField = value;
                this.OnlineResourceSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("InlineContent", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal StyleInlineContent.InlineContent InlineContent {
            get {
                if ((this.anyField == null)) {
                    this.anyField = new StyleInlineContent.InlineContent();
                    this.InlineContentSpecified = true;
                }
                return this.anyField;
            }
            set {
                this.anyField = value;
                this.InlineContentSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Format", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string Format {
            get {
                // Unlike the reference-typed getters, this returns null as is and leaves
                // FormatSpecified alone.
                return this.formatField;
            }
            set {
                this.formatField = value;
                this.FormatSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MarkIndex", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal int MarkIndex {
            get {
                return this.markIndexField;
            }
            set {
                this.markIndexField = value;
                this.MarkIndexSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Fill", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Se.Fills.Fill Fill {
            get {
                if ((this.fillField == null)) {
                    this.fillField = new Se.Fills.Fill();
                    this.FillSpecified = true;
                }
                return this.fillField;
            }
            set {
                this.fillField = value;
                this.FillSpecified = true;
            }
        }
        
    }
}

namespace XlinkTypes {
    using System.Xml.Serialization;
    
    /// <summary>
    /// Every member maps to an XML attribute. Only the enums Show and Actuate have Specified flags,
    /// since they cannot be null; the string attributes count as absent when null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="OnlineResource", Namespace="http://www.w3.org/1999/xlink")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class OnlineResource2 {
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ActuateSpecified;
        
        private string hrefField;
        
        private string roleField;
        
        private string arcroleField;
        
        private string titleField;
        
        private XlinkTypes.XlinkShow showField;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ShowSpecified;
        
        private XlinkTypes.XlinkActuate actuateField;

        private string typeField;

        /// <summary>
        /// This separate license check can fail the first time an OnlineResource2 is created,
        /// including through Mark's lazy getter.
        /// </summary>
        static OnlineResource2() {
            System.ComponentModel.LicenseManager.Validate(typeof(OnlineResource2));
        }

        [System.Xml.Serialization.XmlAttributeAttribute("type", DataType="string")]
        internal string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <summary>
        /// Declared as anyURI, like Role and Arcrole; the setter does not check the string's form.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("href", DataType="anyURI")]
        internal string Href {
            get {
                return this.hrefField;
            }
            set {
                this.hrefField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("role", DataType="anyURI")]
        internal string Role {
            get {
                return this.roleField;
            }
            set {
                this.roleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("arcrole", DataType="anyURI")]
        internal string Arcrole {
            get {
                return this.arcroleField;
            }
            set {
                this.arcroleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("title", DataType="string")]
        internal string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("show")]
        internal XlinkTypes.XlinkShow Show {
            get {
                return this.showField;
            }
            set {
                // Setting Show, even to the enum's default member, marks it present.
                this.showField = value;
                this.ShowSpecified = true;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("actuate")]
        internal XlinkTypes.XlinkActuate Actuate {
            get {
                return this.actuateField;
            }
            set {
                this.actuateField = value;
                this.ActuateSpecified = true;
            }
        }
    }
}
