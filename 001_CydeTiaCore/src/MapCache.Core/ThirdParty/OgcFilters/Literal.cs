/*
 * Wraps a single string as an OGC Literal for both XmlSerializer and DataContractSerializer,
 * behind a one-time license check.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace OgcFilters
{
    [Serializable]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [DataContract]
    [XmlType(Namespace = "http://www.opengis.net/ogc", TypeName = "Literal")]
    internal class Literal
    {

        private string value;

        /// <summary>
        /// XmlText makes the string the element's inner text rather than a child element, so a
        /// value of "5" round-trips as the element with text 5, and a null value writes no text.
        /// </summary>
        [XmlText]
        [DataMember]
        internal string Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.value;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.value = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Literal()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Literal()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(global::OgcFilters.Literal));
        }
    }


}
