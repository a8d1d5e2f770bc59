/*
 * Models a feature type constraint for XML serialization: a feature type name, a list of extents
 * and a filter, each mapped to a qualified element in the styled layer schema namespace. The
 * extent list and the filter are created empty on first read. Reading or assigning either one sets
 * extentSet or filterSet, and nothing here clears those flags. The name is a plain string with no
 * flag. The static constructor checks the license before the type can be used.
 */
namespace Sld.FeatureTypes
{
    /// <summary>
    /// A type for the "http://www.opengis.net/sld":FeatureTypeConstraint complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="FeatureTypeConstraint", Namespace="http://www.opengis.net/sld")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class FeatureTypeConstraint
    {
        
        /// <summary>
        /// Backs FeatureTypeName; it stays null until assigned, and no flag tracks it.
        /// </summary>
        private string m_FeatureTypeName;
        
        private System.Collections.Generic.List<Sld.Extent.Extent2> m_Extent;
        
        private Ogc.Filtering.Filter2 m_Filter;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static FeatureTypeConstraint()
        {
            // If license validation throws here, every later use of the type fails with
            // TypeInitializationException.
            global::System.ComponentModel.LicenseManager.Validate(typeof(FeatureTypeConstraint));
        }

        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="FeatureTypeName", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/sld")]
        internal string FeatureTypeName
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_FeatureTypeName;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_FeatureTypeName = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Extent", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<Sld.Extent.Extent2> Extent
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reading Extent on a new instance returns an empty, non-null list and sets
                // extentSet, so Extent.Count is 0 rather than a NullReferenceException.
                if ((this.m_Extent == null))
                {
                    this.m_Extent = new System.Collections.Generic.List<Sld.Extent.Extent2>();
                    this.extentSet = true;
                }
                return this.m_Extent;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Assigning null sets extentSet, and the next read swaps the null for a fresh
                // empty list.
                this.m_Extent = value;
                this.extentSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Filter", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
        internal Ogc.Filtering.Filter2 FilterElement
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The filter is created with Filter2's internal constructor. Its FilterExpression
                // stays null until something is assigned, so a lazily created filter carries no
                // predicate.
                if ((this.m_Filter == null))
                {
                    this.m_Filter = new Ogc.Filtering.Filter2();
                    this.filterSet = true;
                }
                return this.m_Filter;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_Filter = value;
                this.filterSet = true;
            }
        }
        
        /// <summary>
        /// Only the two lazily created members have flags. FeatureTypeName has none.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool extentSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool filterSet;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FeatureTypeConstraint()
        {
        }
    }
}
