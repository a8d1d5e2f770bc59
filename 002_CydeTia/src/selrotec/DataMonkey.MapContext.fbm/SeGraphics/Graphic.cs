/*
 * Models an SE Graphic: opacity, size and rotation as doubles, lists of external graphics and
 * marks, and an anchor point and a displacement. Every member has an XmlIgnore flag raised by its
 * setter. The two lists and the two object members are also created and flagged on their first
 * read, while the three doubles change only through setters and read 0 until then. The flags
 * therefore tell an explicit 0 apart from an unset number, and record whether a list or sub-object
 * was touched even if it stayed empty. A static constructor validates the license before first
 * use.
 */
namespace SeGraphics {
    [global::System.SerializableAttribute()]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Graphic", Namespace="http://www.opengis.net/se")]
    internal class Graphic {
        
        /// <summary>
        /// Excluded from XML. It is set only by the Opacity setter and never cleared here.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OpacityAssigned;
        
        /// <summary>
        /// Defaults to 0.0. Values are stored as given, with no clamping to any range.
        /// </summary>
        private double opacity;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ExternalGraphicsAssigned;
        
        /// <summary>
        /// Null until first read or set. After that, the getter hands out the same list instance
        /// until a new list is set.
        /// </summary>
        private System.Collections.Generic.List<global::ExternalGraphics.ExternalGraphic> externalGraphics;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MarksAssigned;
        
        /// <summary>
        /// Works like externalGraphics, for Mark items.
        /// </summary>
        private System.Collections.Generic.List<global::Symbology.Markup.Mark> marks;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SizeAssigned;
        
        /// <summary>
        /// Defaults to 0.0. Size = 0 and an unset size differ only in SizeAssigned.
        /// </summary>
        private double size;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool RotationAssigned;
        
        /// <summary>
        /// Defaults to 0.0 and is stored unmodified, so 370 stays 370 rather than being wrapped.
        /// </summary>
        private double rotation;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool AnchorPointAssigned;
        
        private global::SymbologyEncoding.AnchorPoint anchorPoint;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DisplacementAssigned;
        
        private global::DisplacementModel.Displacement displacement;
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Opacity", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Opacity {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.opacity;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.opacity = value;
                this.OpacityAssigned = true;
            }
        }
        
        /// <summary>
        /// XmlElement on a list declares its items as repeated ExternalGraphic elements directly
        /// inside Graphic, with no wrapping element.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::ExternalGraphics.ExternalGraphic), ElementName="ExternalGraphic", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<global::ExternalGraphics.ExternalGraphic> ExternalGraphics {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read builds an empty list and raises ExternalGraphicsAssigned, so
                // graphic.ExternalGraphics.Add(x) works on a fresh Graphic. The flag is then true
                // even if nothing is added.
                if ((this.externalGraphics == null)) {
                    this.externalGraphics = new System.Collections.Generic.List<global::ExternalGraphics.ExternalGraphic>();
                    this.ExternalGraphicsAssigned = true;
                }
                return this.externalGraphics;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.externalGraphics = value;
                this.ExternalGraphicsAssigned = true;
            }
        }
        
        /// <summary>
        /// Declared the same way: each Mark is written as its own Mark element, in list order.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::Symbology.Markup.Mark), ElementName="Mark", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<global::Symbology.Markup.Mark> Marks {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy creation, raising MarksAssigned. The two lists are
                // independent fields, so filling one does not touch the other.
                if ((this.marks == null)) {
                    this.marks = new System.Collections.Generic.List<global::Symbology.Markup.Mark>();
                    this.MarksAssigned = true;
                }
                return this.marks;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.marks = value;
                this.MarksAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Size", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Size {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.size;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // SizeAssigned is raised on every set, including setting the same value twice.
                this.size = value;
                this.SizeAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Rotation", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double Rotation {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.rotation;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.rotation = value;
                // Any rotation value, including 0, marks the rotation as assigned.
                this.RotationAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::SymbologyEncoding.AnchorPoint), ElementName="AnchorPoint", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal global::SymbologyEncoding.AnchorPoint AnchorPoint {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // The first read creates a default AnchorPoint and flags it. Later reads return
                // that same instance, so changes made through it are kept.
                if ((this.anchorPoint == null)) {
                    this.anchorPoint = new global::SymbologyEncoding.AnchorPoint();
                    this.AnchorPointAssigned = true;
                }
                return this.anchorPoint;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                // A null set raises the flag, and the following read replaces the null with a new
                // AnchorPoint.
                this.anchorPoint = value;
                this.AnchorPointAssigned = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::DisplacementModel.Displacement), ElementName="Displacement", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal global::DisplacementModel.Displacement Displacement {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                // Uses the same lazy creation and flagging as AnchorPoint, for Displacement.
                if ((this.displacement == null)) {
                    this.displacement = new global::DisplacementModel.Displacement();
                    this.DisplacementAssigned = true;
                }
                return this.displacement;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.displacement = value;
                this.DisplacementAssigned = true;
            }
        }
        
        /// <summary>
        /// All fields start null or 0, and all flags start false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Graphic() {
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Graphic() {
            // A failed validation here becomes a TypeInitializationException, so no Graphic can be
            // created, including the ones the lazy getters in the fill and stroke types try to
            // build.
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::SeGraphics.Graphic));
        }
    }
}
