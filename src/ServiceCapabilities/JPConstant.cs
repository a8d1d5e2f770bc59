namespace ServiceCapabilities
{
    // Names the WMTS endpoint works with.
    public static class JPConstant
    {
        // The ArcGIS REST service type (ServiceConfig.ServiceType) that WMTS tiles are served from.
        public static class ServiceType
        {
            public const string WMTS = "MapServer";
        }

        // WMTS key-value-pair REQUEST values: the capabilities request and GetTile.
        public static class OperationType
        {
            public const string KVP = "GetCapabilities";

            public const string GetTile = "GetTile";
        }
    }
}
