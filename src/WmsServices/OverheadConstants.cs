namespace WmsServices
{
    // Constants of the WMS 1.3 service (GetMap parameters, capabilities document).
    internal static class OverheadConstants
    {
        // Third argument of ConfigLoader.GetServiceConfigOverhead: the kind of service a WMS layer list is read from
        public const string PDS_AUTHKEY = "MapServer";
        public const string EPSG_4326 = "EPSG:4326";
        public const string EPSG_102100 = "EPSG:102100";
        // Whole world in EPSG:4326, axis order of WMS 1.3 (lat,lon)
        public const string DEFAULT_BBOX = "-90,-180,90,180";
        public const string EMPTY_BBOX = "0,0,0,0";
        public const string MAP_NS = "http://www.opengis.net/wms";
        public const string SCHEMA_URL = "http://schemas.opengis.net/wms/1.3.0/capabilities_1_3_0.xsd";
        // XmlSerializerNamespaces.Add(prefix, namespace) is called as Add(W3_XML_INSTANCE, W3_XMLSCHEMA_PREFIX)
        public const string W3_XML_INSTANCE = "xsi";
        public const string W3_XMLSCHEMA_PREFIX = "http://www.w3.org/2001/XMLSchema-instance";
        public const string W3_XLINK_PREFIX = "xlink";
        public const string W3_XLINK = "http://www.w3.org/1999/xlink";
        public const string W3_XLINK_TYPE_SIMPLE = "simple";
    }
}
