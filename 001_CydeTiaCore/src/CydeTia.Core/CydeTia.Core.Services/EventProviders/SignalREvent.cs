/*
 * Pushes an event to the SignalR clients in the group named by the layer id, calling their
 * eventRecieved handler.
 */
using System.Collections;
using Microsoft.AspNet.SignalR;

namespace CydeTia.EventProviders
{
    public class SignalREvent : EventProviderBase
    {
        public override void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature)
        {
            GlobalHost.ConnectionManager.GetHubContext<LayerEventHub>().Clients.Group(layerId.ToString()).eventRecieved(eventName, geoJsonFeature);
        }
    }
}
