/*
 * Models the General section of a map context as an XML-mapped object: window, bounding box,
 * title, keywords, abstract, logo and description links, contact details and an extension. Most
 * members pair a private field with a property and an XmlIgnore flag. The setter stores the value
 * and raises the flag. For object-typed members, the getter also builds a default object on the
 * first read of a null field and raises the flag. The flags record only that a member was touched,
 * not that its content means anything. A static constructor runs a license check before first use.
 */
namespace MapContextGeneral {
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="General", Namespace="http://tempuri.org/mapcontext")]
    [global::System.Xml.Serialization.XmlRootAttribute(ElementName="General", IsNullable=false)]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class GeneralInfo {
        
        /// <summary>
        /// Becomes true on any Window set, and on the first Window read that finds no window. It is
        /// excluded from XML, and nothing in this class sets it back to false.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool WindowAssigned;
        
        /// <summary>
        /// Backing store for Window. It stays null until it is set or first read.
        /// </summary>
        private global::WindowModel.Window window;
        
        /// <summary>
        /// Backing store for BoundingBox. Unlike the other object members, it has no companion
        /// flag.
        /// </summary>
        private global::BoundingBoxModel.BoundingBox2 boundingBox;
        
        /// <summary>
        /// Backing store for Title. It has no flag, so a null title and an unset title look the
        /// same.
        /// </summary>
        private string title;
        
        /// <summary>
        /// Follows the same rule as WindowAssigned, for KeywordList.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool KeywordsAssigned;
        
        private System.Collections.Generic.List<string> keywordList;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool AbstractAssigned;
        
        /// <summary>
        /// Backing store for Abstract. Only the setter raises AbstractAssigned, because the getter
        /// never creates a value.
        /// </summary>
        private string abstractText;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LogoUrlAssigned;
        
        private global::MapContextModel.MapUrl logoUrl;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionUrlAssigned;
        
        private global::MapContextModel.MapUrl descriptionUrl;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ContactInformationAssigned;
        
        private global::ContactModel.ContactInformation contactInformation;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ExtensionAssigned;
        
        private global::ExtensionModel.Extension extension;
        
        /// <summary>
        /// Declared as a Window child element. IsNullable false means a null value is left out
        /// rather than written as nil.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::WindowModel.Window), ElementName="Window", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::WindowModel.Window Window {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // A read on a null field stores a new default Window and counts as an assignment,
                // so merely reading the property sets WindowAssigned.
                if ((this.window == null)) {
                    this.window = new global::WindowModel.Window();
                    this.WindowAssigned = true;
                }
                return this.window;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // Setting null still raises the flag. The next read then replaces the null with a
                // new Window, so reading after Window = null returns a fresh object, not null.
                this.window = value;
                this.WindowAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::BoundingBoxModel.BoundingBox2), ElementName="BoundingBox", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::BoundingBoxModel.BoundingBox2 BoundingBox {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creates and caches a default BoundingBox2 in one expression. The field is
                // written back even when it already held a value, and no flag is touched.
                return this.boundingBox = this.boundingBox==null ? new global::BoundingBoxModel.BoundingBox2() : this.boundingBox;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.boundingBox = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Title", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Title {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Plain pass-through. Title is never created on demand and may read back as null.
                return this.title;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.title = value;
            }
        }
        
        /// <summary>
        /// Declared as a wrapped list: a KeywordList element with one Keyword child per string.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayAttribute(ElementName="KeywordList", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [global::System.Xml.Serialization.XmlArrayItemAttribute(ElementName="Keyword", Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string")]
        internal System.Collections.Generic.List<string> KeywordList {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy pattern as Window. The first read returns a new empty list
                // and sets KeywordsAssigned, so KeywordList.Add(...) works without a prior set.
                if ((this.keywordList == null)) {
                    this.keywordList = new System.Collections.Generic.List<string>();
                    this.KeywordsAssigned = true;
                }
                return this.keywordList;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.keywordList = value;
                this.KeywordsAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Abstract", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
        internal string Abstract {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Returns null until set. Reading does not raise AbstractAssigned.
                return this.abstractText;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.abstractText = value;
                this.AbstractAssigned = true;
            }
        }
        
        /// <summary>
        /// LogoUrl and DescriptionUrl share the MapUrl type but keep separate fields and flags, so
        /// changing one leaves the other as it was.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::MapContextModel.MapUrl), ElementName="LogoURL", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::MapContextModel.MapUrl LogoUrl {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read of a null field creates an empty MapUrl and raises
                // LogoUrlAssigned, as for Window.
                if ((this.logoUrl == null)) {
                    this.logoUrl = new global::MapContextModel.MapUrl();
                    this.LogoUrlAssigned = true;
                }
                return this.logoUrl;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.logoUrl = value;
                this.LogoUrlAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::MapContextModel.MapUrl), ElementName="DescriptionURL", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::MapContextModel.MapUrl DescriptionUrl {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy creation as LogoUrl, flagging DescriptionUrlAssigned instead.
                if ((this.descriptionUrl == null)) {
                    this.descriptionUrl = new global::MapContextModel.MapUrl();
                    this.DescriptionUrlAssigned = true;
                }
                return this.descriptionUrl;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.descriptionUrl = value;
                this.DescriptionUrlAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::ContactModel.ContactInformation), ElementName="ContactInformation", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::ContactModel.ContactInformation ContactInformation {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read yields an empty ContactInformation and sets
                // ContactInformationAssigned. Later reads return that same instance, so edits made
                // through it are kept.
                if ((this.contactInformation == null)) {
                    this.contactInformation = new global::ContactModel.ContactInformation();
                    this.ContactInformationAssigned = true;
                }
                return this.contactInformation;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.contactInformation = value;
                this.ContactInformationAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::ExtensionModel.Extension), ElementName="Extension", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
        internal global::ExtensionModel.Extension Extension {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy creation, raising ExtensionAssigned.
                if ((this.extension == null)) {
                    this.extension = new global::ExtensionModel.Extension();
                    this.ExtensionAssigned = true;
                }
                return this.extension;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.extension = value;
                this.ExtensionAssigned = true;
            }
        }
        
        /// <summary>
        /// Leaves every field null and every flag false. Members come into being only through
        /// setters or first reads.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GeneralInfo() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GeneralInfo() {
            // LicenseManager.Validate throws if no license is granted. An exception here becomes a
            // TypeInitializationException on this and every later use of GeneralInfo.
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::MapContextGeneral.GeneralInfo));
        }
    }
}
