// SE InlineContent encoding attribute of Styling.Content.InlineContent (the 001 copy names it ContentEncodings.ContentEncoding).
namespace ContentEncodings
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se")]
    public enum TextEncoding
    {
        /// <summary>
        /// XmlSerializer writes the member name as the value, so renaming a member changes the XML.
        /// </summary>
        xml,

        base64
    }
}
