namespace CydeTia.Services
{
    // The older (001) service layer's constants: the spatial references its feature editor transforms between, the
    // server type of the feature routes and the layer event names it emits.
    public static class Constants
    {
        public static class SpatialReference
        {
            // Web Mercator (EPSG:3857), the lost-string text that 001's LayerDataSource and MapContext name by 5616.
            public static string Wkid_WebMercator => Localization.StringTable.Get(5616);

            // Geographic WGS 84, the lost-string text named by 3006 (LayerDataSource, MapContext, LayerImporter).
            public static string Wkid_DanangPlaneX3006 => Localization.StringTable.Get(3006);
        }

        public static class API_Type
        {
            public const string FeatureServer = GlobalConstant.FeatureServer;
        }

        // The event names of the newer feature editor (LayerEditingApi) for the same edits.
        public static class Event
        {
            public const string Feature_added = "addFeature";
            public const string Feature_updated = "updateFeature";
            public const string Feature_deleted = "deleteFeature";
        }
    }
}
