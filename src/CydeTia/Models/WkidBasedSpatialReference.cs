using Newtonsoft.Json;

namespace CydeTia.Models
{
    // ArcGIS JSON spatial reference given by its well-known id: { "wkid", "latestWkid" }.
    // Without a wkid it is Web Mercator, the server's output projection.
    public class WkidBasedSpatialReference : SpatialReference
    {
        public WkidBasedSpatialReference()
        {
            wkid = 102100;
            latestWkid = 3857;
        }

        public WkidBasedSpatialReference(int wkid)
        {
            this.wkid = wkid;
        }

        public int wkid { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? latestWkid { get; set; }
    }
}
