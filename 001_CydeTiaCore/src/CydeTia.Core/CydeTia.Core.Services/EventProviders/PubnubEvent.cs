/*
 * Publishes events through PubNub, with the keys read from SettingService when the object is
 * built. The layer id picks the channel, so the message carries only the event name and the
 * feature.
 */
using System.Collections;
using CydeTia.Services;
using PubnubApi;

namespace CydeTia.EventProviders
{
    public class PubnubEvent : EventProviderBase
    {
        private readonly PNConfiguration pnConfiguration;
        private readonly Pubnub pubnub;

        public PubnubEvent()
        {
            pnConfiguration = new PNConfiguration();
            SettingService settings = new SettingService();
            pnConfiguration.PublishKey = settings.Get("PubnubPublishKey");
            pnConfiguration.SubscribeKey = settings.Get("PubnubSubscribeKey");
            // Secure makes the client connect over TLS.
            pnConfiguration.Secure = true;

            pubnub = new Pubnub(pnConfiguration);
        }

        public override void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature)
        {
            // The callback is empty, so the publish result and status are ignored and the call
            // returns without waiting.
            pubnub.Publish().Channel(layerId.ToString()).Message(new {eventName, geoJsonFeature}).Async(new PNPublishResultExt((result, status) => {
            }));
        }
    }
}
