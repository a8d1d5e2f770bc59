/*
 * Maps one SVG parameter to an element: its name attribute holds the parameter name and its text
 * content holds the value. The type runs a license check when first loaded.
 */
namespace SvgParameterModel
{
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "SvgParameter", Namespace = "http://www.opengis.net/se")]
    internal class SvgParameter
    {
        /// <summary>
        /// The XML serializer needs this parameterless constructor, and it fills Name and Value
        /// afterwards.
        /// </summary>
        internal SvgParameter(){}

        internal SvgParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "name", DataType = "string")]
        internal string Name { get; set; }

        [System.Xml.Serialization.XmlTextAttribute()]
        internal string Value { get; set; }

        static SvgParameter()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(SvgParameter));
        }
    }
}
