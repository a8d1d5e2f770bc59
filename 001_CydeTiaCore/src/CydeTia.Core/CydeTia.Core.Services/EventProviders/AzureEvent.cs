/*
 * Sends one event per call to an Azure Event Hub as a UTF-8 JSON message. The connection string
 * and hub name are read from SettingService once, when the object is built.
 */
using System.Collections;
using CydeTia.Services;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using System.Text;

namespace CydeTia.EventProviders
{
    public class AzureEvent : EventProviderBase
    {
        private readonly string connectionString;
        private readonly string eventHubName;
        private static EventHubClient eventHubClient;

        /**
         * Format from Azure:
         *   Endpoint=sb://YOUR_NAMEbut go here.servicebus.windows.net/;SharedAccessKeyName=YOUR_KEY_NAME;SharedAccessKey=YOUR_KEY
         */
        public AzureEvent()
        {
            SettingService settings = new SettingService();
            connectionString = settings.Get("AzureConnectionString");
            eventHubName = settings.Get("AzureEventHubName");
        }

        public override void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature)
        {
            // A new client is created for each call and closed after its single send.
            EventHubClient eventHubClient = EventHubClient.CreateFromConnectionString(connectionString, eventHubName);

            // The anonymous type's member names become the JSON keys layerId, eventName and
            // geoJsonFeature.
            var packet = new { layerId, eventName, geoJsonFeature };
            var jsonPacket = JsonConvert.SerializeObject(packet);
            eventHubClient.Send(new EventData(Encoding.UTF8.GetBytes(jsonPacket)));
            eventHubClient.Close();
        }
    }
}
