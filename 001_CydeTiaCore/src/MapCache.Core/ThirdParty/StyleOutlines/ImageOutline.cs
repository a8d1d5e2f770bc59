/*
 * Outlines an image with a line symbolizer, a polygon symbolizer or both. Each is stored with a
 * Specified flag that its setter raises, so serialization writes only what was assigned. A
 * one-time license check runs before first use.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace StyleOutlines
{
    [Serializable]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "ImageOutline"), global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class ImageOutline
    {
        /// <summary>
        /// Flags start false, and reading a symbolizer leaves its flag alone, unlike the Stroke and
        /// Geometry getters of LineSymbolizer, which raise theirs on first read.
        /// </summary>
        [XmlIgnore]
        internal bool LineSymbolizerSpecified;

        private StyleSymbolizers.LineSymbolizer lineSymbolizer;

        private Styling.PolygonSymbolizer polygonSymbolizer;

        [XmlIgnore]
        internal bool PolygonSymbolizerSpecified;

        [XmlElement(ElementName = "LineSymbolizer", Type = typeof(StyleSymbolizers.LineSymbolizer), IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal StyleSymbolizers.LineSymbolizer LineSymbolizer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.lineSymbolizer;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning null still raises the flag, and setting both symbolizers keeps both
                // flagged, since nothing here clears the other.
                this.lineSymbolizer = value;
                this.LineSymbolizerSpecified = true;
            }
        }

        [XmlElement(ElementName = "PolygonSymbolizer", Type = typeof(Styling.PolygonSymbolizer), IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal Styling.PolygonSymbolizer PolygonSymbolizer
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.polygonSymbolizer;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Example: setting only PolygonSymbolizer leaves LineSymbolizerSpecified false, so
                // under the Specified convention only the PolygonSymbolizer element is written.
                this.polygonSymbolizer = value;
                this.PolygonSymbolizerSpecified = true;
            }
        }

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageOutline()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ImageOutline()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(ImageOutline));
        }
    }


}
