/*
 * Holds a piece of text together with an integer, shaped for XML. The attributes declare the text
 * as the element's text content and the integer as an attribute named current. Values go in
 * through the two-argument constructor or the setters and come back unchanged; nothing is checked
 * or converted. A static constructor asks LicenseManager to validate the type before its first
 * use.
 */
namespace MapContextFormats {
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Format", Namespace="http://tempuri.org/mapcontext")]
    internal class MapContextFormat {
        
        /// <summary>
        /// Backing store for Text. It is null after the parameterless constructor, and null or
        /// empty values are kept as given.
        /// </summary>
        private string text;
        
        /// <summary>
        /// Backing store for Current. It is 0 after the parameterless constructor, so 0 cannot be
        /// told apart from a value that was never set.
        /// </summary>
        private int current;
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MapContextFormat() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal MapContextFormat(string text, int current) {
            this.text = text;
            this.current = current;
        }
        
        [global::System.Xml.Serialization.XmlTextAttribute(DataType="string")]
        internal string Text {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.text;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.text = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="current", DataType="int")]
        internal int Current {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.current;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.current = value;
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MapContextFormat() {
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::MapContextFormats.MapContextFormat));
        }
    }
}
