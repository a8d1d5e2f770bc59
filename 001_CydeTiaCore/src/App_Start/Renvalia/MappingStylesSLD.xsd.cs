/*
 * Holds one style entry of a map-context document as an XML-serializable object: a current number,
 * a name, a title, an abstract, a legend link and an embedded SLD object. Every setter stores its
 * value and raises a matching Modified flag. Those flags carry XmlIgnore, so they stay out of the
 * XML. The legend link and the SLD are built on first read, so reading them raises their flags as
 * well. Loading the type first runs a license check in the static constructor.
 */
namespace StyleModel
{
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Style", Namespace = "http://tempuri.org/mapcontext")]
    internal class Style2
    {
        /// <summary>
        /// The Modified flags record which members were written through a setter or lazily created.
        /// This class only ever sets them to true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool AbstractModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool CurrentModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LegendUrlModified;

        private string abstractField;

        private int currentField;

        private MapContext.Resources.MapContextUrl legendUrlField;

        private string nameField;

        private SldModel.MapContextSld sldField;

        private string titleField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool NameModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SldModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool TitleModified;

        /// <summary>
        /// Mapped to the current attribute as an int. It reads 0 and CurrentModified stays false
        /// until the setter runs.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "current", DataType = "int")]
        internal int Current
        {
            get
            {
                return this.currentField;
            }
            set
            {
                // Writing the same value again still raises CurrentModified, because the flag
                // tracks writes, not changes.
                this.currentField = value;
                this.CurrentModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
        internal string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.NameModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Title", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
        internal string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
                this.TitleModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Abstract", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
        internal string Abstract
        {
            get
            {
                return this.abstractField;
            }
            set
            {
                this.abstractField = value;
                this.AbstractModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(MapContext.Resources.MapContextUrl), ElementName = "LegendURL", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal MapContext.Resources.MapContextUrl LegendUrl
        {
            get
            {
                // On a fresh object, a read creates an empty MapContextUrl and raises
                // LegendUrlModified. A plain read therefore counts as a modification. The getter
                // never returns null, even after null was assigned.
                if (this.legendUrlField == null)
                {
                    this.legendUrlField = new MapContext.Resources.MapContextUrl();
                    this.LegendUrlModified = true;
                }
                return this.legendUrlField;
            }
            set
            {
                this.legendUrlField = value;
                this.LegendUrlModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(SldModel.MapContextSld), ElementName = "SLD", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal SldModel.MapContextSld Sld
        {
            get
            {
                // Uses the same lazy pattern as LegendUrl: a null field is replaced by a new
                // MapContextSld on read, so callers can chain into Sld without a null check.
                if (this.sldField == null)
                {
                    this.sldField = new SldModel.MapContextSld();
                    this.SldModified = true;
                }
                return this.sldField;
            }
            set
            {
                this.sldField = value;
                this.SldModified = true;
            }
        }

        public Style2()
        {
            // Only AbstractModified starts true; every other flag starts false. A new object
            // therefore reports Abstract as written while abstractField is still null.
            this.AbstractModified = true;
        }

        static Style2()
        {
            // Validate looks up the provider named in the LicenseProviderAttribute and throws
            // LicenseException if no valid license is granted. Thrown here, it surfaces as
            // TypeInitializationException and leaves Style2 unusable for the rest of the
            // application domain.
            System.ComponentModel.LicenseManager.Validate(typeof(Style2));
        }
    }
}
