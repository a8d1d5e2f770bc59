using Newtonsoft.Json;

namespace Eventing
{
    // The message of a layer event: its name and its data ({"eventName": ..., "geoJsonFeature": ...}).
    public class EventPayload<TName, TData>
    {
        public EventPayload(TName eventName, TData geoJsonFeature)
        {
            EventName = eventName;
            GeoJsonFeature = geoJsonFeature;
        }

        [JsonProperty("eventName")]
        public TName EventName { get; }

        [JsonProperty("geoJsonFeature")]
        public TData GeoJsonFeature { get; }
    }
}
