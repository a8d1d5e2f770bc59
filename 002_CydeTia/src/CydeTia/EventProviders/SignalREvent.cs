/*
 * Pushes each event to SignalR clients in the group named by the layer id (layer 7 goes to group
 * "7"), invoking their EmitEvent handler.
 */
using System.Collections;
using Eventing;
using Microsoft.AspNet.SignalR;

namespace CydeTia.EventProviders
{
    public class SignalREvent : EventEmitter
    {
        public override void EmitEvent(int layerId, string eventName, Hashtable geoJsonFeature)
        {
           GlobalHost.ConnectionManager.GetHubContext<LayerEventHub>().Clients.Group(layerId.ToString()).EmitEvent(eventName, geoJsonFeature);
        }
    }
}
