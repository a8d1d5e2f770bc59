// xlink:actuate values of OnlineResources.OnlineResource2.Actuate.
namespace XlinkTypes
{
    /// <summary>
    /// xlink:actuate values, serialized under their member names, so the spelling must stay as it
    /// is.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/1999/xlink")]
    public enum XlinkActuate
    {
        onLoad,

        onRequest,

        other,

        none
    }
}
