// SE InlineContent encoding attribute of StyleInlineContent.InlineContent (the 002 copy names it ContentEncodings.TextEncoding).
namespace ContentEncodings
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se")]
    public enum ContentEncoding
    {
        /// <summary>
        /// XmlSerializer writes the member name as the value, so renaming a member changes the XML.
        /// </summary>
        xml,

        base64
    }
}
