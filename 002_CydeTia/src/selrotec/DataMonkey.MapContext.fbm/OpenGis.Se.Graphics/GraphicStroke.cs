/*
 * Holds a Graphic plus two gap values for the SE GraphicStroke element. Each of the three members
 * has an XmlIgnore flag that its setter raises. The Graphic getter also creates and flags a
 * default Graphic on first read. The gaps are doubles that default to 0, so only the flags
 * separate an explicit 0 from a value never set. A static constructor checks the license before
 * first use.
 */
namespace OpenGis.Se.Graphics {
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="GraphicStroke", Namespace="http://www.opengis.net/se")]
    internal class GraphicStroke {
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GraphicAssigned;
        
        private global::SeGraphics.Graphic graphic;
        
        /// <summary>
        /// Separates an InitialGap of 0 set on purpose from the default. For example, a new stroke
        /// has InitialGap 0 and InitialGapAssigned false; after InitialGap = 0 it has 0 and true.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool InitialGapAssigned;
        
        /// <summary>
        /// Defaults to 0.0. There is no range check, so negative, NaN or infinite values are stored
        /// too.
        /// </summary>
        private double initialGap;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool GapAssigned;
        
        /// <summary>
        /// Defaults to 0.0 and is stored without checks, like initialGap.
        /// </summary>
        private double gap;
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::SeGraphics.Graphic), ElementName="Graphic", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal global::SeGraphics.Graphic Graphic {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy creation as GraphicFill: a read on a new stroke yields a
                // default Graphic and sets GraphicAssigned.
                if ((this.graphic == null)) {
                    this.graphic = new global::SeGraphics.Graphic();
                    this.GraphicAssigned = true;
                }
                return this.graphic;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // A null set still raises the flag, and the next read replaces the null with a new
                // Graphic.
                this.graphic = value;
                this.GraphicAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="InitialGap", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double InitialGap {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Reading never raises the flag, so an unset gap reads back as 0 with
                // InitialGapAssigned false.
                return this.initialGap;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.initialGap = value;
                this.InitialGapAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Gap", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Gap {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.gap;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.gap = value;
                // The flag is raised on every set, even when the value is unchanged.
                this.GapAssigned = true;
            }
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphicStroke() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GraphicStroke() {
            // Validation failure here surfaces as a TypeInitializationException on any use of
            // GraphicStroke.
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::OpenGis.Se.Graphics.GraphicStroke));
        }
    }
}
