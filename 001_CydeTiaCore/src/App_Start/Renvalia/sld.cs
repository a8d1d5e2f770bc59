/*
 * Models the root of a styled layer descriptor document: a version attribute, a name, a
 * description, one unrecognised element, a wrapped list of library resources, and repeated named
 * and user layers. The setters for the description, the extra element and the three lists raise a
 * flag. The lists are also created and flagged on first read, whereas Description and AnyElement
 * return null until assigned. Name and Version carry no flag. The static constructor runs the
 * license check before first use.
 */
namespace LayerDescriptorModel
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "StyledLayerDescriptor", Namespace = "http://www.opengis.net/sld")]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class StyledLayerDescriptor
    {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionModified;

        /// <summary>
        /// Only the AnyElement setter raises this flag, since that member has no lazy getter.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool AnyElementModified;

        private MapContext.Description.Description2 descriptionField;

        private System.Xml.XmlElement anyElementField;

        private string nameField;

        private System.Collections.Generic.List<SldLayerTypes.NamedLayer> lstNamedLayerField;

        private System.Collections.Generic.List<Sld.Layers.UserLayer> lstUserLayerField;

        private System.Collections.Generic.List<XlinkTypes.OnlineResource2> useSLDLibraryField;

        private string versionField;

        /// <summary>
        /// The three list flags follow no shared naming pattern: NamedLayersModified belongs to
        /// NamedLayers, lstUserLayerFieldIsSpecified to UserLayers and OnlineResourcesModified to
        /// UseSLDLibrary.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool NamedLayersModified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool lstUserLayerFieldIsSpecified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool OnlineResourcesModified;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "version", DataType = "string")]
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

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/sld")]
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

        /// <summary>
        /// Unlike the lazy members, this getter returns the stored field as it is. Description is
        /// null on a new object, so callers must check it before use.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(MapContext.Description.Description2), ElementName = "Description", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal MapContext.Description.Description2 Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.DescriptionModified = true;
            }
        }

        /// <summary>
        /// XmlAnyElement captures an element that matches no other member. Because the member is
        /// typed as a single XmlElement, it holds at most one such element.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        internal System.Xml.XmlElement AnyElement
        {
            get
            {
                return this.anyElementField;
            }
            set
            {
                this.anyElementField = value;
                this.AnyElementModified = true;
            }
        }

        /// <summary>
        /// XmlArray with XmlArrayItem wraps the list, so items are written as OnlineResource
        /// children inside one UseSLDLibrary element.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute(ElementName = "OnlineResource", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        [System.Xml.Serialization.XmlArrayAttribute(ElementName = "UseSLDLibrary", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        internal System.Collections.Generic.List<XlinkTypes.OnlineResource2> UseSLDLibrary
        {
            get
            {
                // The first read creates an empty list and raises OnlineResourcesModified. After
                // any read, test for content with Count, since the list is no longer null.
                if ((this.useSLDLibraryField == null))
                {
                    this.useSLDLibraryField = new System.Collections.Generic.List<XlinkTypes.OnlineResource2>();
                    this.OnlineResourcesModified = true;
                }
                return this.useSLDLibraryField;
            }
            set
            {
                this.useSLDLibraryField = value;
                this.OnlineResourcesModified = true;
            }
        }

        /// <summary>
        /// XmlElement on a list writes each layer as its own NamedLayer element directly under the
        /// descriptor, with no wrapper, in list order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(SldLayerTypes.NamedLayer), ElementName = "NamedLayer", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<SldLayerTypes.NamedLayer> NamedLayers
        {
            get
            {
                if ((this.lstNamedLayerField == null))
                {
                    this.lstNamedLayerField = new System.Collections.Generic.List<SldLayerTypes.NamedLayer>();
                    this.NamedLayersModified = true;
                }
                return this.lstNamedLayerField;
            }
            set
            {
                this.lstNamedLayerField = value;
                this.NamedLayersModified = true;
            }
        }

        /// <summary>
        /// Follows the same unwrapped, lazily created pattern as NamedLayers, but is flagged
        /// through lstUserLayerFieldIsSpecified.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(Sld.Layers.UserLayer), ElementName = "UserLayer", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal System.Collections.Generic.List<Sld.Layers.UserLayer> UserLayers
        {
            get
            {
                if ((this.lstUserLayerField == null))
                {
                    this.lstUserLayerField = new System.Collections.Generic.List<Sld.Layers.UserLayer>();
                    this.lstUserLayerFieldIsSpecified = true;
                }
                return this.lstUserLayerField;
            }
            set
            {
                this.lstUserLayerField = value;
                this.lstUserLayerFieldIsSpecified = true;
            }
        }

        /// <summary>
        /// If the license is refused, the exception from Validate makes the type initializer fail,
        /// and every later use of StyledLayerDescriptor throws TypeInitializationException.
        /// </summary>
        static StyledLayerDescriptor()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(StyledLayerDescriptor));
        }
    }
}
