/*
 * Imports one layer of a remote feature service into the catalog. ImportServiceLayer reads the
 * layer's JSON description and turns it into an XML mapping. It opens a mapped session with that
 * mapping, then adds the layer record. SyncFeaturesInBatches then pulls the layer's features in
 * ranges of object ids and reports progress through the hub tied to the call id. The layer extent
 * is set last.
 */
namespace Admin.Layers
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
    using System.Net.Http;
    using DataSessions;
    using System.Linq;
    using CydeTia.Configs;
    using Newtonsoft.Json;
    using CydeTia.Models.ResponseModels;
    using CydeTia.Models.AdminViewModels;
    using CydeTia.Helpers;
    using System.Runtime.CompilerServices;
    using CydeTia.Mapping;
    using FeatureEditing;
    using Localization;
    using ServiceLayerManagement;

	internal partial class CatalogManager
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportServiceLayer(string featureServiceLayerUrl, Service serviceModel, int objectId, string groupName, string callId)
        {
            dynamic hub = HubHelper.GetCurrentHub(callId);
            hub.Status(string.Format("Adding Feature Service Data {0} ", groupName));
            // Drops any query string and appends the layer index, so ".../FeatureServer?token=x"
            // with objectId 3 becomes ".../FeatureServer/3".
            string finalCacheDirPath = featureServiceLayerUrl.Split('?')[0] + "/" + objectId;
            string indexFilePath = "";
            var table = ReadLayerTable(groupName, finalCacheDirPath + "?f=json", out indexFilePath);
            var layerEditor = new MappingGenerator(schemaBuilder.CreatePreferences("", table), table);

            string layerName;
            string xml = layerEditor.GenerateXML(serviceModel.Id, out layerName, true, false, true, null, true);
            using (SessionProvider ul = new SessionProvider())
            {
                ul.OpenMappedSession(xml, serviceModel.Id, true);
            }
            FindRecord(StringResources.GetString2(15236), serviceModel.Id);
            // The layer must be added here, because the record lookup, the feature sync and
            // SetExtent below all use its Id.
            Layer l = AddLayer(new Layer
            {
                Name = layerName,
                XmlMapping = xml,
                ServiceId = serviceModel.Id,
            });
            featureCollector.SaveLayerRecord(indexFilePath, (Hashtable)FindRecord(StringResources.GetString2(14396), l.Id), 0);
            SyncFeaturesInBatches(finalCacheDirPath, l, callId);
            SetExtent(l.Id, l.Extent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SyncFeaturesInBatches(string finalCacheDirPath, Layer layerModel,string callId)
        {
            var httpClient = new HttpClient();
            FeatureLayerEditor expander = new FeatureLayerEditor();
            // The first request asks only for object ids, so the total count is known before any
            // feature data is fetched.
            var test = httpClient.GetAsync(finalCacheDirPath + "/query?where=1=1&returnIdsOnly=true&f=json").Result;
            string responseString = test.Content.ReadAsStringAsync().Result;
            if (string.IsNullOrEmpty(responseString))
            {
                return;
            }
            var idsResponse = JsonConvert.DeserializeObject<QueryReturnIdsOnlyResponse>(responseString);
            if (idsResponse == null || idsResponse.objectIds == null) { return; }
            // Sorting lets each batch be fetched as one contiguous range between its first and
            // last id.
            var allObjectIds = idsResponse.objectIds.OrderBy(x => x).ToList();
            int outfield = 500;

            int iterations = allObjectIds.Count / outfield;
            dynamic hub = HubHelper.GetCurrentHub(callId);
            hub.Status(string.Format("Adding Features to layer {0} ", layerModel.Name));
            hub.EstRecords(allObjectIds.Count);
            hub.Records(0);
            // With 1234 ids, 1234 / 500 gives 2 full batches, and the remainder of 234 adds a
            // third batch.
            if (allObjectIds.Count % outfield != 0) // if there is a remainder
            {
                iterations++;
            }
            for (int i = 0; i < iterations; i++) // batch out the id's
            {
                int[] batch = allObjectIds.Skip(i * outfield).Take(outfield).ToArray();

                LayerConfig config = ServiceLayerHelpers.GetLayerConfigById(layerModel.Id);
                // The layer's configured id field bounds the range from batch[0] to the batch's
                // last id, and only the features array of the response is kept.
                List<CydeTia.Models.FeatureVM> queryResponseObject = JsonConvert.DeserializeObject<CydeTia.Models.QueryResponseObject>(httpClient.GetAsync(finalCacheDirPath + string.Format("/query?f=json&outFields=*&returnGeometry=true&where= {0} >= {1} and {2} <= {3}", config.IdField, batch[0], config.IdField, batch[batch.Length - 1])).Result.Content.ReadAsStringAsync().Result).features;
                expander.AddFeatures(config, queryResponseObject, null);
                // Reports this batch's size, not a running total.
                hub.Records(batch.Length);
            }
        }

    }
}
