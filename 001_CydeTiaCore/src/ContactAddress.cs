/*
 * Carries a postal contact address as six plain string properties that XmlSerializer maps to
 * unqualified elements in the mapcontext namespace. The accessors store and return values
 * unchanged, with no trimming, validation or null checks, so any string, including null or empty,
 * is kept as given.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace ContactDetails
{
    [Serializable]
    [XmlType(TypeName = "ContactAddress", Namespace = "http://tempuri.org/mapcontext")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    class ContactAddress
    {
        string address;

        /// <summary>
        /// IsNullable = false makes XmlSerializer leave a null value out of the output instead of
        /// writing an xsi:nil element; the same holds for every property below.
        /// </summary>
        [XmlElement(ElementName = "Address", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        string addressType;

        [XmlElement(ElementName = "AddressType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string AddressType
        {
            get
            {
                return addressType;
            }
            set
            {
                addressType = value;
            }
        }

        string city;

        [XmlElement(ElementName = "City", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string City
        {
            get
            {
                return city;
            }
            set
            {
                city = value;
            }
        }

        string stateOrProvince;

        [XmlElement(ElementName = "StateOrProvince", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string StateOrProvince
        {
            get
            {
                return stateOrProvince;
            }
            set
            {
                stateOrProvince = value;
            }
        }

        /// <summary>
        /// Kept as a string, so postcodes with letters or leading zeros survive unchanged.
        /// </summary>
        string postCode;

        [XmlElement(ElementName = "PostCode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string PostCode
        {
            get
            {
                return postCode;
            }
            set
            {
                postCode = value;
            }
        }

        string country;

        [XmlElement(ElementName = "Country", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", IsNullable = false, Namespace = "http://tempuri.org/mapcontext")]
        internal string Country
        {
            get
            {
                return country;
            }
            set
            {
                country = value;
            }
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances during
        /// deserialization; all fields start null.
        /// </summary>
        public ContactAddress()
        {
        }

        /// <summary>
        /// Runs once before first use; a LicenseException here surfaces as a
        /// TypeInitializationException wherever the type is first touched, including inside the
        /// serializer.
        /// </summary>
        static ContactAddress()
        {
            LicenseManager.Validate(typeof(ContactAddress));
        }
    }
}
