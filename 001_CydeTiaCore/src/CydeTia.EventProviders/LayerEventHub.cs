/*
 * Adds the calling connection to a SignalR group named by the layer id.
 */
using Microsoft.AspNet.SignalR;

namespace CydeTia.EventProviders
{
    public class LayerEventHub : Hub
    {
        public void JoinLayerGroup(string layerId)
        {
            Groups.Add(Context.ConnectionId, layerId);
        }
    }
}
