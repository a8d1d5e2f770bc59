/*
 * SignalR hub whose client-callable methods import catalog services, import a layer from a file,
 * and start tile building, each by handing its arguments to a service object created in the
 * constructor. Each method resolves a client hub from the caller-supplied connection hub id
 * through HubHelper and logs UnsupportedServerException messages there.
 */
using Admin.Layers;
using App.Errors;
using App.Layers;
using App.Tiles;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using Microsoft.AspNet.SignalR;

namespace CydeTia
{
    public class ProgressHub : Hub
    {
        private CatalogManager _importService;
        private LayerImporter _layerService;
        private MapTileService _tileBuilder;

        /// <summary>
        /// SignalR creates a hub instance per invocation, so these services are built anew for each
        /// call.
        /// </summary>
        public ProgressHub()
        {
            _importService = new CatalogManager();
            _layerService = new LayerImporter();
            _tileBuilder = new MapTileService();
        }

        public void importService(int folderId, string serviceURL, int connectionId, string connectionHubId)
        {
            try
            {
                _importService.ImportServices(folderId, serviceURL, connectionId, connectionHubId);
            }
            catch (UnsupportedServerException e)
            {
                // The hub is looked up only on failure, keyed by the supplied id rather than the
                // calling connection.
                var hub = HubHelper.GetCurrentHub(connectionHubId);
                hub.log(e.Message);
            }
        }

        public void addLayerFromFile(string filePath, string tableName, int serviceId, string connectionHubId, bool isODataEnabled)
        {
            // Resolved before the try so both the success and catch paths can use it.
            var hub = HubHelper.GetCurrentHub(connectionHubId);

            //Finally, add the new layer to the database, send it to the SignalR info widget
            try {
                var layerConfigs = _layerService.ImportLayers("", filePath, tableName, serviceId, connectionHubId, isODataEnabled);
                hub.addLayers(layerConfigs);
            }
            catch(UnsupportedServerException e)
            {
                hub.log(e.Message);
            }  

        }

        public void buildTiles(BuildTilesRequest buildTilesRequest)
        {
            var hub = HubHelper.GetCurrentHub(buildTilesRequest.ConnectionHubId);
            try
            {
                _tileBuilder.BuildTilesAsync(buildTilesRequest);
            }
            catch (UnsupportedServerException e)
            {
                hub.log(e.Message);
            }
        }
    }
}
