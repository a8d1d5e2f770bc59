/*
 * Wraps one Graphic for the SE GraphicFill element. The Graphic property follows the lazy pattern:
 * the first read of an unset graphic creates a default Graphic and marks it assigned. Any set,
 * including null, also marks it. A static constructor validates the license before first use.
 */
namespace OpenGis.Se.Fills {
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="GraphicFill", Namespace="http://www.opengis.net/se")]
    internal class GraphicFill {
        
        /// <summary>
        /// Excluded from XML. It is raised by the setter or by the getter's on-demand creation, and
        /// never reset here.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicAssigned;
        
        private global::SeGraphics.Graphic graphic;
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::SeGraphics.Graphic), ElementName="Graphic", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal global::SeGraphics.Graphic Graphic {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Creating the Graphic here lets callers write fill.Graphic.Size = 4 on a new fill
                // without building the Graphic first. GraphicAssigned becomes true as a side
                // effect.
                if ((this.graphic == null)) {
                    this.graphic = new global::SeGraphics.Graphic();
                    this.GraphicAssigned = true;
                }
                return this.graphic;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // A null set still raises the flag, and the next read swaps in a new Graphic.
                this.graphic = value;
                this.GraphicAssigned = true;
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphicFill() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GraphicFill() {
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::OpenGis.Se.Fills.GraphicFill));
        }
    }
}
