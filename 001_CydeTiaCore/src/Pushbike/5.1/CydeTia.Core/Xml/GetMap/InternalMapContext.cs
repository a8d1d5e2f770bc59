/*
 * Holds the width, height, format and online resource of a map-context URL element, with
 * attributes declaring their XML mapping. Each scalar setter raises a matching changed flag so
 * callers can tell assigned values from defaults. The resource is created on first read, and the
 * static constructor runs a license check before any use of the class.
 */
using System;
using System.Xml.Serialization;
using Licensing2;
using XlinkTypes;

namespace MapContext.Resources
{
    [XmlTypeAttribute(TypeName = "URL", Namespace = "http://tempuri.org/mapcontext")]
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class MapContextUrl
    {
        /// <summary>
        /// These three XML-ignored flags are only bookkeeping: a setter sets its flag to true and
        /// nothing here resets it, so an assigned 0 or null can be told apart from a value never
        /// assigned.
        /// </summary>
        [XmlIgnoreAttribute()]
        internal bool FormatChanged;

        [XmlIgnoreAttribute()]
        internal bool HeightChanged;

        [XmlIgnoreAttribute()]
        internal bool WidthChanged;

        private string formatField;

        private int widthField;

        private int heightField;

        private OnlineResource2 onlineResourceField;

        [XmlAttributeAttribute(AttributeName = "width", DataType = "int", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
                // Width = 0 leaves the value equal to a fresh instance's 0, but WidthChanged
                // becomes true, which is the only way to tell the two apart.
                this.WidthChanged = true;
            }
        }

        [XmlAttributeAttribute(AttributeName = "height", DataType = "int", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal int Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
                this.HeightChanged = true;
            }
        }

        [XmlAttributeAttribute(AttributeName = "format", DataType = "string", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal string Format
        {
            get
            {
                return this.formatField;
            }
            set
            {
                this.formatField = value;
                this.FormatChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "OnlineResource", Type = typeof(OnlineResource2), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
        internal OnlineResource2 Resource
        {
            get
            {
                // Creates an empty OnlineResource2 on first read and keeps it, so the getter never
                // returns null; no changed flag is touched here.
                return this.onlineResourceField = this.onlineResourceField == null ? this.onlineResourceField = new OnlineResource2() : this.onlineResourceField;
            }
            set
            {
                this.onlineResourceField = value;
            }
        }

        static MapContextUrl()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(MapContextUrl));
        }
    }
}
