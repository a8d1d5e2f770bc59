/*
 * Copies every feature of one map layer from a remote query endpoint into local storage and
 * reports progress to the hub bound to the given connection. It first requests only the object IDs
 * and sorts them. It then fetches full features in groups of 200, querying by the ID range from
 * each group's first to last element, and passes each group to FeatureService for insertion. An
 * empty or failed response adds a message to the caller's errors list, sends it to the hub and
 * ends the sync without undoing groups already inserted.
 */
using Newtonsoft.Json;
using CydeTia.Helpers;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Models.ResponseModels;
using CydeTia.Models.AdminViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace CydeTia.Services
{
    public partial class AdminService
    {

        private static void SyncLayerFeatures(string baseUrl, Models.AdminViewModels.Layer layer, string connectionId, List<string> errors)
        {
            var client = new HttpClient();
            var featureService = new FeatureService();
            string response = null;
            dynamic hub = HubHelper.GetCurrentHub(connectionId);
            try
            {
                // Any exception here is swallowed; the null check below turns it into a
                // user-facing error.
                response = client.GetAsync(baseUrl + "?where=1=1&returnIdsOnly=true&f=json").Result.Content.ReadAsStringAsync()
                .Result;
            }
            catch (Exception ex)
            {
            }
            if (string.IsNullOrEmpty(response))
            {
                var error = "Failed to refresh layer " + layer.Name + ". The layer's MapServer source is not responding.";
                errors.Add(error);
                hub.AddUserMessage(error);
                return;
            }
            // A missing objectIds array becomes an empty list, so the loop runs zero times. The
            // sort is required because each group's query uses its first and last IDs as range
            // bounds.
            var objectIds = (JsonConvert.DeserializeObject<QueryReturnIdsOnlyResponse>(response).objectIds ?? Enumerable.Empty<int>()).OrderBy(o => o).ToList();

            var readFeatureChunkSize = 200;
            var totalChunks = objectIds.Count / readFeatureChunkSize;

            hub.AddUserMessage("Refreshing features for layer " + layer.Name + ".");
            hub.AddLog(objectIds.Count);
            hub.InitProgress(0);
            // Rounds the chunk count up: for example, 450 IDs gives 450 / 200 = 2 chunks, and the
            // remainder of 50 adds a third.
            if (objectIds.Count % readFeatureChunkSize != 0)
            {
                totalChunks++;
            }
            for (int chunk = 0; chunk < totalChunks; chunk++)
            {
                var objectIdSubset = objectIds.Skip(chunk * readFeatureChunkSize).Take(readFeatureChunkSize).ToArray();
                var layerConfig = MetaDataConfigHelper.FindLayerById(layer.Id, false);
                hub.AddUserMessage(string.Format("Refreshing features for layer {0}: group {1} of {2}.", layer.Name, (chunk + 1), totalChunks));
                // outSR=4326 asks for WGS 84 longitude and latitude coordinates.
                var featureResponseTask = client.GetAsync(baseUrl + string.Format("?where={0} >= {1} and {0} <= {2}&outFields=*&outSR=4326&f=json",
                    layerConfig.IdField, objectIdSubset[0], layerConfig.IdField, objectIdSubset[objectIdSubset.Length - 1]));
                string featureResponse = null;
                try
                {
                    featureResponse = featureResponseTask.Result.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                }
                QueryResponseObject data = null;
                if (featureResponse != null)
                {
                    data = JsonConvert.DeserializeObject<QueryResponseObject>(featureResponse);
                }
                if (featureResponse == null || data.features == null || data.error != null)
                {
                    var error = "Failed to refresh layer " + layer.Name + ". The layer's MapServer source is not responding.";
                    errors.Add(error);
                    hub.AddUserMessage(error);
                    return;
                }
                else
                {
                    hub.AddUserMessage(string.Format("Refreshing features for layer {0}: loading group {1} of {2}.", layer.Name, (chunk + 1), totalChunks));
                }
                var features = data.features;
                featureService.InsertFeaturesForHub(layerConfig, features, null);
                // Progress advances by the group size, so it totals the ID count that was logged
                // before the loop.
                hub.IncrementProgress(objectIdSubset.Length);
            }
        }
    }
}
