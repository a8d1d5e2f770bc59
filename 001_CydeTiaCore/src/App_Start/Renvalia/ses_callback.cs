/*
 * Abstract base for symbolizers in the se namespace, holding the members they share: name,
 * description, online resource, unit of measure and version. Description and OnlineResource follow
 * the lazy pattern: they are built on first read and flagged on read or write. Name, Version and
 * the unit of measure are plain stores with no flag, and the unit of measure is reached only
 * through GetUom and SetUom. The static constructor validates the license when the type is first
 * used.
 */
namespace SymbolizerModel
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "BaseSymbolizer", Namespace = "http://www.opengis.net/se")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal abstract class BaseSymbolizer
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionModified;

        private MapContext.Description.Description2 descriptionField;

        private string nameField;

        private XlinkTypes.OnlineResource2 onlineResourceField;

        /// <summary>
        /// The XML attribute mappings for uom and version sit on these private fields, not on the
        /// accessors below.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "uom", DataType = "string")]
        private string uomField;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "version", DataType = "string")]
        private string versionField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourceModified;

        /// <summary>
        /// Version and Name raise no Modified flag, so writes to them cannot be told apart from
        /// default values by any flag.
        /// </summary>
        internal string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        internal string GetUom()
        {
            return this.uomField;
        }

        /// <summary>
        /// Stores the value as given, including null, with no check and no flag.
        /// </summary>
        internal void SetUom(string uom)
        {
            this.uomField = uom;
        }

        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(XlinkTypes.OnlineResource2), ElementName = "OnlineResource", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal XlinkTypes.OnlineResource2 OnlineResource
        {
            get
            {
                // Reading OnlineResource on a fresh symbolizer creates an empty OnlineResource2
                // and sets OnlineResourceModified, so this getter never returns null.
                if (this.onlineResourceField == null)
                {
                    this.onlineResourceField = new XlinkTypes.OnlineResource2();
                    this.OnlineResourceModified = true;
                }
                return this.onlineResourceField;
            }
            set
            {
                this.onlineResourceField = value;
                this.OnlineResourceModified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/se")]
        internal string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(MapContext.Description.Description2), ElementName = "Description", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal MapContext.Description.Description2 Description
        {
            get
            {
                if (this.descriptionField == null)
                {
                    this.descriptionField = new MapContext.Description.Description2();
                    this.DescriptionModified = true;
                }
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.DescriptionModified = true;
            }
        }

        /// <summary>
        /// Validate throws LicenseException if no valid license is granted. Here that becomes a
        /// TypeInitializationException on first use of any symbolizer type built on this base.
        /// </summary>
        static BaseSymbolizer()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(BaseSymbolizer));
        }
    }
}
