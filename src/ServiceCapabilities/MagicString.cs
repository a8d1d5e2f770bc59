/*
 * String constants only, with no logic. They cover the nine key names of a WMTS key-value request,
 * two OWS exception codes for a missing or a wrong value, and the default tile matrix set, style
 * and image format names a request may carry.
 */
namespace ServiceCapabilities
{
    // WMTS key-value-pair parameter names, the values the endpoint accepts, and the OWS exception codes it reports
    // (CapabilitiesBuilder.BuildServiceDocument(code, parameter name)).
    public static class MagicString
    {
        public const string WMTSServiceParameter = "Service";

        public const string WMTSRequestParameter = "Request";

        public const string WMTSLayerParameter = "Layer";

        public const string WMTSStyleParameter = "Style";

        public const string WMTSFormatParameter = "Format";

        public const string WMTSTileMatrixSetParameter = "TileMatrixSet";

        public const string WMTSTileMatrixParameter = "TileMatrix";

        public const string WMTSTileRowParameter = "TileRow";

        public const string WMTSTileColParameter = "TileCol";

        public const string WMTSParameterValueMissing = "MissingParameterValue";

        public const string ParameterValueIncorrect = "InvalidParameterValue";

        /// <summary>
        /// GoogleMapsCompatible is the OGC well-known Web Mercator scale set. The constant below
        /// names a second tile matrix set the endpoint accepts.
        /// </summary>
        public const string WMTSTileMatrixSetDefaultOGC = "GoogleMapsCompatible";

        public const string WMTSTileMatrixSetDefaultCydeTia = "default028mm";

        public const string WMTSStyleParameterValue = "default";

        public const string WMTSFormatParameterValue = "image/png";
    }
}
