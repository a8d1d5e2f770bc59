/*
 * Models an external graphic as an object graph for XML serialization, where each property is
 * mapped to a qualified element in the symbology schema namespace. The object references (online
 * resource, inline content, colour replacement list) are created lazily on first read, and reading
 * or assigning any of them raises a matching internal flag. Format is a plain string with no flag
 * or lazy default. The flags are never cleared here, so once set they stay true for the life of
 * the instance. A static constructor validates the license once, before any of this can be used.
 */
namespace SymbologyEncoding.Graphics
{
    /// <summary>
    /// A type for the "http://www.opengis.net/se":ExternalGraphic complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="ExternalGraphic", Namespace="http://www.opengis.net/se")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class ExternalGraphic
    {
        
        /// <summary>
        /// Backs ColorReplacements; it stays null until that property is first read or assigned.
        /// </summary>
        private System.Collections.Generic.List<SeRecodes.Recode> m_ColorReplacements;
        
        /// <summary>
        /// Backs Format; it is left null unless assigned, and has no companion flag.
        /// </summary>
        private string m_Format;
        
        private StyleInlineContent.InlineContent m_Content;
        
        private XlinkTypes.OnlineResource2 m_Resource;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static ExternalGraphic()
        {
            // LicenseManager.Validate throws LicenseException when no valid license can be
            // granted. Because this runs in the type initializer, such a failure appears as
            // TypeInitializationException, and the type stays unusable for the rest of the
            // application domain.
            global::System.ComponentModel.LicenseManager.Validate(typeof(ExternalGraphic));
        }

        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(XlinkTypes.OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal XlinkTypes.OnlineResource2 Resource
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reading the property on a fresh instance creates an empty OnlineResource2 and
                // sets onlineResourceSet. A check such as Resource == null is therefore never
                // true, and it also marks the resource as present.
                if ((this.m_Resource == null))
                {
                    this.m_Resource = new XlinkTypes.OnlineResource2();
                    this.onlineResourceSet = true;
                }
                return this.m_Resource;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Assigning null still sets onlineResourceSet to true. The next read then replaces
                // the null with a new empty instance, so the property can never hand back null.
                this.m_Resource = value;
                this.onlineResourceSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(StyleInlineContent.InlineContent), ElementName="InlineContent", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal StyleInlineContent.InlineContent Content
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if ((this.m_Content == null))
                {
                    this.m_Content = new StyleInlineContent.InlineContent();
                    this.InlineContentSet = true;
                }
                return this.m_Content;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_Content = value;
                this.InlineContentSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Format", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal string Format
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Format;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_Format = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeRecodes.Recode), ElementName="ColorReplacement", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SeRecodes.Recode> ColorReplacements
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // As with the other lazy members, a caller can add to the list straight away. For
                // example, Add on a new instance first creates an empty list, sets
                // ColorReplacementSet, and leaves the list holding one item.
                if ((this.m_ColorReplacements == null))
                {
                    this.m_ColorReplacements = new System.Collections.Generic.List<SeRecodes.Recode>();
                    this.ColorReplacementSet = true;
                }
                return this.m_ColorReplacements;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_ColorReplacements = value;
                this.ColorReplacementSet = true;
            }
        }
        
        /// <summary>
        /// The flags below mean "read or assigned at least once", not "holds data". XmlIgnore keeps
        /// them out of the serialized form.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ColorReplacementSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool InlineContentSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool onlineResourceSet;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ExternalGraphic()
        {
        }
    }
}
