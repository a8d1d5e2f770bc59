/*
 * Holds a number and a string as XML-serializable elements in the SE namespace. They can be set
 * one by one through Data and Value or together through the two-argument constructor. A static
 * license check runs before the type is first used.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace MapItems
{
    [Serializable]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "MapItem")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class MapItem
    {
        private double data;

        [XmlIgnore]
        private string value;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor to create instances while reading; it
        /// leaves Data at 0 and Value null until properties are filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MapItem()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal MapItem(double a, string b)
        {
            this.data = a;
            this.value = b;
        }

        [XmlElement(ElementName = "Data", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
        internal double Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.data;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.data = value;
            }
        }

        /// <summary>
        /// With IsNullable false, a null Value is left out of the output instead of being written
        /// as an xsi:nil element.
        /// </summary>
        [XmlElement(ElementName = "Value", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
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
        static MapItem()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(MapItem));
        }
    }

}
