namespace HostConfigLoading
{
    // Default drawing (ArcGIS renderer JSON) of a layer that has none, by its esri geometry type: the same defaults as the
    // older host config (CydeTia.Models.Singleton) gives its layers.
    internal static class UserDefineDrawInfo
    {
        internal const string PointJson = "{\"labelingInfo\":[],\"transparency\":0,\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[0,13,255,255],\"size\":7.5,\"yoffset\":0,\"xoffset\":0,\"angle\":0,\"outline\":{\"color\":[6,19,245,255],\"width\":2}}}}";

        internal const string LineJson = "{\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[203,94,25,255],\"width\":2}},\"transparency\":0}";

        internal const string FillJson = "{\"labelingInfo\":null,\"renderer\":{\"type\":\"simple\",\"symbol\":{\"style\":\"esriSFSSolid\",\"color\":[76,129,205,191],\"outline\":{\"style\":\"esriSLSSolid\",\"color\":[0,0,0,255],\"width\":0.75,\"type\":\"esriSLS\"},\"type\":\"esriSFS\"}},\"transparency\":0}";
    }
}
