/*
 * Models a feature type style for XML serialization: a description, a feature type name, a name,
 * semantic type identifiers, online resources and rules as qualified elements in the symbology
 * schema namespace, plus a version attribute. The description and the three lists follow one
 * pattern. Reading each creates an empty instance and sets its flag, and assigning each stores the
 * value and sets the same flag. The strings FeatureTypeName, Name and Version are plain fields
 * with no flags and no defaults. Nothing in the type clears a flag, and the static constructor
 * gates the type on license validation.
 */
namespace Se.Styling
{
    /// <summary>
    /// A type for the "http://www.opengis.net/se":FeatureTypeStyle complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="FeatureTypeStyle", Namespace="http://www.opengis.net/se")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class FeatureTypeStyle
    {
        
        /// <summary>
        /// Backs the Summary property, which is written as the Description element even though the
        /// property has a different name.
        /// </summary>
        private MapContext.Description.Description2 m_Description;
        
        private string m_FeatureTypeName;
        
        private string m_Name;
        
        private System.Collections.Generic.List<XlinkTypes.OnlineResource2> m_OnlineResources;
        
        private System.Collections.Generic.List<SldRules.Rule> m_Rules;
        
        private System.Collections.Generic.List<string> m_SemanticTypeIdentifiers;
        
        private string m_Version;
        
        /// <summary>
        /// The four flags below pair with the description and the three lists. Each turns true on
        /// the first read or assignment of its property and never goes back to false here.
        /// XmlIgnore keeps them out of the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool descriptionSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool onlineResourcesSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool rulesSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool semanticTypeIdentifiersSet;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static FeatureTypeStyle()
        {
            // A failed validation here surfaces as TypeInitializationException on the first use of
            // FeatureTypeStyle, and every later use fails the same way.
            global::System.ComponentModel.LicenseManager.Validate(typeof(FeatureTypeStyle));
        }

        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContext.Description.Description2), ElementName="Description", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal MapContext.Description.Description2 Summary
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reading Summary to test for a description creates an empty Description2 and sets
                // descriptionSet. Code that must not mark it present should check descriptionSet
                // before touching Summary.
                if ((this.m_Description == null))
                {
                    this.m_Description = new MapContext.Description.Description2();
                    this.descriptionSet = true;
                }
                return this.m_Description;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Storing null still marks the description as set. A later read then installs a
                // new empty Description2.
                this.m_Description = value;
                this.descriptionSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="FeatureTypeName", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string FeatureTypeName
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Returns null until assigned, since this string has no lazy default.
                return this.m_FeatureTypeName;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_FeatureTypeName = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="SemanticTypeIdentifier", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<string> SemanticTypeIdentifiers
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Each entry becomes its own SemanticTypeIdentifier element. For example, adding
                // two strings to a new instance first creates the list, sets
                // semanticTypeIdentifiersSet, and yields two elements.
                if ((this.m_SemanticTypeIdentifiers == null))
                {
                    this.m_SemanticTypeIdentifiers = new System.Collections.Generic.List<string>();
                    this.semanticTypeIdentifiersSet = true;
                }
                return this.m_SemanticTypeIdentifiers;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_SemanticTypeIdentifiers = value;
                this.semanticTypeIdentifiersSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="OnlineResource", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<XlinkTypes.OnlineResource2> OnlineResources
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Entries are written as repeated OnlineResource elements. As with the other
                // lists, reading creates an empty list and sets onlineResourcesSet.
                if ((this.m_OnlineResources == null))
                {
                    this.m_OnlineResources = new System.Collections.Generic.List<XlinkTypes.OnlineResource2>();
                    this.onlineResourcesSet = true;
                }
                return this.m_OnlineResources;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_OnlineResources = value;
                this.onlineResourcesSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Rule", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SldRules.Rule> Rules
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Rules keep the order in which they are added, and each becomes a Rule element in
                // that order. For example, adding three rules to a new style creates the list on
                // the first read, sets rulesSet, and gives Count 3.
                if ((this.m_Rules == null))
                {
                    this.m_Rules = new System.Collections.Generic.List<SldRules.Rule>();
                    this.rulesSet = true;
                }
                return this.m_Rules;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Assigning a list stores that exact reference, so later changes the caller makes
                // to that list show up in this style.
                this.m_Rules = value;
                this.rulesSet = true;
            }
        }
        
        /// <summary>
        /// Version is mapped to the version XML attribute rather than a child element. It stays
        /// null until assigned.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version", DataType="string")]
        internal string Version
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Version;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_Version = value;
            }
        }
        
        /// <summary>
        /// Written as the Name element; null until assigned, with no flag.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string Name
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Name;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_Name = value;
            }
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FeatureTypeStyle()
        {
        }
    }
}
