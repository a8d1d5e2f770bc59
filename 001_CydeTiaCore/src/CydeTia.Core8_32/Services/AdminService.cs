/*
 * Imports a remote map service by checking its URL, reading its JSON description, creating a
 * service record and then registering each listed layer. Progress and the final status go to the
 * client hub named by connectionHubId. A failure in one layer is recorded and the loop moves on to
 * the next layer. For each layer, RegisterServiceLayer builds a table from the layer's JSON,
 * generates and registers an XML mapping, creates the layer, saves its drawing, syncs its features
 * and updates its extent.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Helpers;
using CydeTia.Core.resources;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using Table = NMG.Core.Domain.Table;

#endregion

namespace CydeTia.Services
{
    public partial class AdminService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ImportService(int folderId, string serviceUrl, int connectionId, string connectionHubId, int spatialReference)
        {
            var hubContext = HubHelper.GetCurrentHub(connectionHubId);
            hubContext.onLongProcessing(Messages.AdminService_ImportService_Insert_service_meta_data_);
            if (!Uri.IsWellFormedUriString(serviceUrl, UriKind.Absolute))
            {
                throw new CustomException(Messages.AdminService_ImportService_Domain_is_not_valid);
            }

            // Matching ignores case, so a URL ending in ".../rest/services" or ".../MapServer"
            // passes, but one ending in ".../MapServer/0" is rejected.
            if (!serviceUrl.EndsWith("rest/services",StringComparison.InvariantCultureIgnoreCase) && !serviceUrl.EndsWith("mapserver",StringComparison.InvariantCultureIgnoreCase))
            {
                throw new CustomException("Domain is not valid!...Please enter services url starts with /rest/services.../mapserver...Exp: http://sampleserver6.arcgisonline.com/arcgis/rest/services/Census/MapServer");
            }
            var restClient = new HttpClient();
            // The suffix is appended as plain text, so ".../MapServer" is requested as
            // ".../MapServer?f=json".
            var httpResContent = restClient.GetAsync(serviceUrl + "?f=json");
            if (httpResContent.Result.StatusCode != HttpStatusCode.OK)
                throw new CustomException("There was a problem connecting to the service");
            var result = Json.Decode(httpResContent.Result.Content.ReadAsStringAsync().Result);
            if (result.error != null)
                throw new CustomException("The service returned an error: " + result.error.message);
            // If the description has no singleFusedMapCache field, the service counts as not
            // cached.
            bool isCached = result.singleFusedMapCache != null && result.singleFusedMapCache;
            var service = CreateService(folderId, serviceUrl, connectionId, isCached, spatialReference);

            var subFolders = new List<string>();
            foreach (var subFolder in result.layers)
            {
                try
                {
                    var rootServiceUrl = serviceUrl;
                    var rootService = service;
                    // Each entry in the description's layers array supplies a numeric id and a
                    // name, which become the layer's URL segment and display name.
                    var folderIdSub = (int)subFolder.id;
                    var subFolderStr = (string)subFolder.name;

                    #region Import Service

                        RegisterServiceLayer(rootServiceUrl, rootService, folderIdSub, subFolderStr,
                            connectionHubId, subFolders);
                    #endregion
                }
                catch (CustomException ex)
                {
                    // The name and message are HTML-encoded because they are later joined with
                    // "<br/>" and sent to the client as markup.
                    subFolders.Add(String.Format(Messages.AdminService_ImportService_An_error_occurred_while_importing__0_, (object)WebUtility.HtmlEncode((string)subFolder.name), WebUtility.HtmlEncode(ex.Message)));
                }
            }
            hubContext.onLongProcessing(Messages.AdminService_ImportService_Import_completed_);
            // With no errors the client gets the done message; otherwise it gets "Please wait..."
            // followed by one line per failed layer.
            hubContext.onImportService(subFolders.Count == 0 ? Messages.Processing_done_ : "Please wait..." + string.Join("<br/>", subFolders));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterServiceLayer(string restUrl, Service service, int folderId, string subFolder, string hubContext, List<string> subFolders)
        {
            
            var connectionHub = HubHelper.GetCurrentHub(hubContext);
            connectionHub.onLongProcessing("Import folder: <b>" + WebUtility.HtmlEncode(subFolder) + "</b> is progressing...");
            // For a service URL ".../MapServer" and layer id 3, this gives ".../MapServer/3".
            var folderUrl = restUrl + "/" + folderId;
            string mapname;
            // mapname is filled here and used as the drawing name when the renderer is saved
            // below.
            Table table = LoadTableFromServiceUrl(subFolder, folderUrl + "?f=json", out mapname);
            var sqlMappingGenerator = new CustomSqlMappingGenerator(mappingGenerator.CreateApplicationPreferences(string.Empty, table),
                table);
            string folderName;
            // folderName comes out of the mapping step and becomes the new layer's Name.
            var xmlMappingObj = sqlMappingGenerator.GenerateMapping(service.Id, out folderName, true, false, true, null, true);
            var sessionManager = new SessionManager();
            sessionManager.OpenSessionForServer(xmlMappingObj, service.Id, true);
            sessionManager.Dispose();

            FindActiveItemById("folder", service.Id);
            var layer = CreateLayer(new Layer()
            {
                Name = folderName,
                XmlMapping = xmlMappingObj,
                ServiceId = service.Id
            });
            // The renderer settings are looked up by the new layer's Id, so this must run after
            // CreateLayer.
            rendererService.SaveDrawing(mapname, (Hashtable)FindActiveItemById("rendererWebGl", layer.Id), 0);
            SyncLayerFeatures(folderUrl, layer, hubContext, subFolders);
            // Runs after SyncLayerFeatures and passes the layer object's Extent.
            UpdateLayerExtent(layer.Id, layer.Extent);

        }
    }
}
