/*
 * A SignalR hub exposes long-running admin jobs: importing a service, adding a layer from a file
 * and building tiles. Each job reports errors to the client that HubHelper.GetCurrentHub finds for
 * the given connectionHubId. Each hub instance creates its own service objects. The three methods
 * handle errors differently: ImportService reports and rethrows every exception, and
 * AddLayerFromFile reports all exceptions but rethrows only those that are not CustomException.
 * BuildTiles reports only CustomException and lets any other exception propagate unreported.
 */
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services;
using Microsoft.AspNet.SignalR;
using System;
using System.Threading.Tasks;
using System.Web;

namespace CydeTia
{
    public class ProgressHub : Hub
    {
        private readonly AdminService _adminService;
        private readonly ExportMapService _exportMapService;
        private readonly UploadFileService _uploadFileService;

        public ProgressHub()
        {
            _adminService = new AdminService();
            _exportMapService = new ExportMapService();
            _uploadFileService = new UploadFileService();
        }

        public void ImportService(int folderId, string serviceURL, int connectionId, string connectionHubId, int spatialReferece)
        {
            try
            {
                _adminService.ImportService(folderId, serviceURL, connectionId, connectionHubId, spatialReferece);
            }
            catch (Exception ex)
            {
                // The client proxy is looked up only on failure, and the message is sent before
                // the exception is rethrown to SignalR.
                dynamic currentHub = HubHelper.GetCurrentHub(connectionHubId);
                currentHub.setLastErrorMessage(ex.Message);
                throw ex;
            }
        }

        public void AddLayerFromFile(string filePath, string tableName, int serviceId, string connectionHubId,
          bool isODataEnabled)
        {
            // The lookup runs before the try, so if it fails, nothing is reported to the client.
            dynamic currentHub = HubHelper.GetCurrentHub(connectionHubId);
            try
            {
                var result = _uploadFileService.AddLayerFromFile("", filePath, tableName, serviceId, connectionHubId,
                isODataEnabled);
                currentHub.addLayerResult(result);
            }
            catch (Exception ex)
            {
                if (ex is CustomException)
                {
                    currentHub.setLastErrorMessage(ex.Message);
                }
                else
                {
                    // Details of non-CustomException errors stay on the server: the client gets a
                    // fixed message, and the exception goes to the Elmah log.
                    currentHub.setLastErrorMessage("The file is not supported");
                    Elmah.ErrorLog.GetDefault(HttpContext.Current).Log(new Elmah.Error(ex));
                    throw ex;
                }

            }


        }

        public async Task BuildTiles(BuildTilesRequest buildTilesRequest)
        {
            dynamic currentHub = HubHelper.GetCurrentHub(buildTilesRequest.ConnectionHubId);
            try
            {
                await _exportMapService.BuildTilesAsync(buildTilesRequest);
            }
            catch (CustomException ex)
            {
                // The exception is not rethrown, so the task completes normally once the message
                // is sent.
                currentHub.setLastErrorMessage(ex.Message);

            }

        }
    }
}
