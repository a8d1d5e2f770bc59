// Service of SldRemoteOws.RemoteOws (SLD RemoteOWS/Service: WFS, WCS) and of MapContextServers.MapServer2 (context Server service="OGC:WMS"); the 002 copy names it ServiceTypes.ServiceInfo.
namespace ServiceTypes
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/sld")]
    public enum OwsService
    {
        WFS,

        WCS,

        /// <summary>
        /// Written and read as "OGC:WMS", the context service value. WFS and WCS travel under their
        /// own names.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("OGC:WMS")]
        WMS
    }
}
