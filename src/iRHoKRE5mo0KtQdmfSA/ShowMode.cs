// xlink:show values of XlinkTypes.OnlineResource2.Show (the 002 copy names it qXWMMiC8jXHrDGZDONp.XlinkShow).
namespace iRHoKRE5mo0KtQdmfSA
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/1999/xlink")]
    public enum ShowMode
    {
        [System.Xml.Serialization.XmlEnumAttribute("new")]
        @new,

        replace,

        embed,

        other,

        none
    }
}
