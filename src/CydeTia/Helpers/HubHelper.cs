using Microsoft.AspNet.SignalR;

namespace CydeTia.Helpers
{
    // The SignalR client of one connection of the progress hub (CydeTia.ProgressHub): what is called on it (log, addLayers,
    // setLastErrorMessage, total, success, ...) is sent to that connection.
    public static class HubHelper
    {
        public static dynamic GetCurrentHub(string connectionId)
        {
            return GlobalHost.ConnectionManager.GetHubContext("ProgressHub").Clients.Client(connectionId);
        }
    }
}
