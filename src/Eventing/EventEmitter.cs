using System.Collections;

namespace Eventing
{
    // Base of the layer event providers (SignalR, PubNub, Azure Event Hub): emits a feature event of a layer.
    public abstract class EventEmitter : IEventEmitter
    {
        public abstract void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature);
    }
}
