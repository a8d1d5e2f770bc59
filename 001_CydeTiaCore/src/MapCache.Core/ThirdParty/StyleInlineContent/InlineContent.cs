/*
 * Carries inline content as one arbitrary XML element plus an encoding attribute. Both are plain
 * get/set properties with no checks, and a one-time license check runs before the type is first
 * used.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace StyleInlineContent
{
    [Serializable]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "InlineContent")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class InlineContent
    {
        private XmlElement content;

        private ContentEncodings.ContentEncoding encoding;

        /// <summary>
        /// There is no EncodingSpecified flag, so the attribute is always written, and when never
        /// set it carries the enum's zero value.
        /// </summary>
        [XmlAttribute(AttributeName = "encoding")]
        internal ContentEncodings.ContentEncoding Encoding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.encoding;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.encoding = value;
            }
        }

        /// <summary>
        /// XmlAnyElement lets any single child element, whatever its name or namespace, be captured
        /// here as a raw XmlElement without needing a matching type.
        /// </summary>
        [XmlAnyElement]
        internal XmlElement Content
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.content;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.content = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InlineContent()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static InlineContent()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(InlineContent));
        }
    }

}
