/*
 * Carries the width and height of a map-context window as two XML attributes with no changed
 * flags, so an unset size reads as 0; a static constructor checks the license before first use.
 */
using System;
using System.Xml.Serialization;
using Licensing2;

namespace MapContext.Windows
{
    [XmlTypeAttribute(TypeName = "Window", Namespace = "http://tempuri.org/mapcontext")]
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class WindowSize
    {
        private int heightField;

        private int widthField;

        [XmlAttributeAttribute(AttributeName = "width", DataType = "int")]
        internal int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                // Any int is stored, including 0 and negatives; no range is checked here.
                this.widthField = value;
            }
        }

        [XmlAttributeAttribute(AttributeName = "height", DataType = "int")]
        internal int Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }

        static WindowSize()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(WindowSize));
        }
    }
}
