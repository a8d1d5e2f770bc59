// xlink:show values of OnlineResources.OnlineResource2.Show (the 001 copy names it iRHoKRE5mo0KtQdmfSA.ShowMode).
namespace qXWMMiC8jXHrDGZDONp
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/1999/xlink")]
    public enum XlinkShow
    {
        [System.Xml.Serialization.XmlEnumAttribute("new")]
        @new,

        replace,

        embed,

        other,

        none
    }
}
