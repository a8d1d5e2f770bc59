/*
 * Three string constants that match the WMS request kinds, spelled as the OGC standard spells
 * them.
 */
namespace GeospatialServices.Ogc.Wms
{
    // WMS REQUEST names.
    public static class WmsOperation
    {
        public const string GetCapabilities = "GetCapabilities";

        public const string GetMap = "GetMap";

        public const string GetFeatureInfo = "GetFeatureInfo";
    }
}
