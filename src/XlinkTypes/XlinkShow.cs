// xlink:show values of OnlineResources.OnlineResource2.Show.
namespace XlinkTypes
{
    /// <summary>
    /// xlink:show values, serialized by member name.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/1999/xlink")]
    public enum XlinkShow
    {
        /// <summary>
        /// The @ escapes the C# keyword, and XmlEnum still writes the value as "new".
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("new")]
        @new,

        replace,

        embed,

        other,

        none
    }
}
