namespace GeospatialServices.Ogc.Wms
{
    // The ArcGIS REST service type (ServiceConfig.ServiceType) that an OGC protocol is served from:
    // WMS comes from the MapServer of the service.
    public static class ESRIRestProtocol
    {
        public const string Wms = "MapServer";
    }
}
