// Service attribute of MapContextServer.MapServer2 (context Server service="OGC:WMS"; SLD services WFS, WCS); the 001 copy names it ServiceTypes.OwsService.
namespace ServiceTypes
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/sld")]
    public enum ServiceInfo
    {
        WFS,

        WCS,

        /// <summary>
        /// Travels as "OGC:WMS", the same XML values as OwsService.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("OGC:WMS")]
        WMS
    }
}
