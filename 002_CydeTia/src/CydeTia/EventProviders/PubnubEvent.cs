/*
 * Publishes layer events through PubNub. The constructor builds one client from publish and
 * subscribe keys read through SettingsStore. Each EmitEvent call then sends the event name and
 * GeoJSON feature to a channel named after the layer id.
 */
using System.Collections;
using Eventing;
using PubnubApi;
using SettingsAccess;

namespace CydeTia.EventProviders
{
    public class PubnubEvent : EventEmitter
    {
        private PNConfiguration pnConfiguration;
        private Pubnub pubnub;

        public PubnubEvent()
        {
            pnConfiguration = new PNConfiguration();

            var settings = new SettingsStore();
            pnConfiguration.PublishKey = settings.GetSetting("PubnubPublishKey");
            pnConfiguration.SubscribeKey = settings.GetSetting("PubnubSubscribeKey");
            // Secure set to true makes the PubNub client use TLS for its connections.
            pnConfiguration.Secure = true;

            pubnub = new Pubnub(pnConfiguration);
        }

        public override void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature)
        {
            pubnub.Publish()
                .Channel(layerId.ToString())
                .Message(new EventPayload<string, Hashtable>(eventName, geoJsonFeature))
                .Async(new PNPublishResultExt((result, status) =>
                {
                }));
        }
    }
}
