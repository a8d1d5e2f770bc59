// xlink:actuate values of XlinkTypes.OnlineResource2.Actuate (the 002 copy names it NTvNjJCSLw0oqyGqvJu.XlinkActuate).
namespace lS0oxNEUicAcpptd9hu
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/1999/xlink")]
    public enum ActuateMode
    {
        onLoad,

        onRequest,

        other,

        none
    }
}
