/*
 * Carries a single property name for a geometry element in the OGC filter namespace. The value is
 * stored and returned as given, with no flag and no default object. A static constructor runs the
 * same license check as the other types before first use.
 */
namespace OgcGeometry {
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Geometry", Namespace="http://www.opengis.net/ogc")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class GeometryFilter {
        
        /// <summary>
        /// Null until set. An empty string is kept as is.
        /// </summary>
        private string propertyName;
        
        /// <summary>
        /// Declared as a namespace-qualified PropertyName child element. IsNullable false means a
        /// null value is omitted.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyName", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        internal string PropertyName {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.propertyName;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.propertyName = value;
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GeometryFilter() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GeometryFilter() {
            // Validation failure surfaces as a TypeInitializationException on any use of
            // GeometryFilter.
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::OgcGeometry.GeometryFilter));
        }
    }
}
