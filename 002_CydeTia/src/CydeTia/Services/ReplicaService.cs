/*
 * Implements replica creation and synchronization for a FeatureServer service, shaped like Esri
 * replica responses. CreateReplica takes the service's layer configs, optionally filtered by a
 * comma list of layer ids. It queries every field of each layer within the request geometry and
 * returns an anonymous object with a new GUID id and the features per layer. SynchronizeReplica
 * parses the JSON edits list and maps each entry's adds, updates and delete ids onto the
 * feature-server edit model. It then hands them to FeatureService.ApplyEditsFeatureServer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydeTia.Helpers;
using CydeTia.Models;
using Newtonsoft.Json;

namespace CydeTia.Services
{
    class ReplicaService
    {

        private QueryService _queryService = new QueryService();
        private FeatureService _featureService = new FeatureService();


        internal object CreateReplica(string folder, string serviceName, CreateReplicaRequest request)
        {
            var layerResponses = new List<LayerDataResponse>();
            var layerConfigs = MetaDataConfigHelper.GetServerCongfig(folder, serviceName, "FeatureServer").LayerConfigs;
            if (!string.IsNullOrEmpty(request.layers))
            {
                // Each part is trimmed and parsed, e.g. "0, 2" gives [0, 2], and a non-numeric
                // part makes int.Parse throw. Ids that match no layer's UIId are dropped silently.
                var layerIds = request.layers.Split(',').Select(s => int.Parse(s.Trim())).ToArray();
                layerConfigs = layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            }

            foreach (var layerConfig in layerConfigs)
            {
                var layerResponse = new LayerDataResponse();
                layerResponse.id = layerConfig.UIId;
                // All fields are requested, and only the spatial filter comes from the request.
                QueryParameters queryParameter = new QueryParameters
                {
                    outFields = "*",
                    geometry = request.geometry,
                    geometryType = request.geometryType,
                    inSR = request.inSR
                };

                // The cast expects QueryData to return a QueryJsonResponse; any other type throws
                // InvalidCastException.
                var response = (QueryJsonResponse)_queryService.QueryData(queryParameter, layerConfig);
                layerResponse.features = response.features;

                layerResponses.Add(layerResponse);
            }

            // The replica id is new on every call and is not kept here. replicaServerGen is always
            // 0.
            var replicaResult = new
            {
                transportType = "esriTransportTypeEmbedded",
                name = request.replicaName,
                id = Guid.NewGuid(),
                replicaServerGen = 0,
                responseType = "esriReplicaResponseTypeData",
                layers = layerResponses
            };

            return replicaResult;
        }
        internal object SynchronizeReplica(string folder, string serviceName, SynchronizeReplicaRequest request)
        {
            // request.edits must be a JSON array. Each element's id is copied over, and its
            // features object supplies adds, updates and deleteIds.
            var applyEdits = JsonConvert.DeserializeObject<List<ApplyEditReplica>>(request.edits).
                Select(e => new ApplyEditFeatureServer
                {
                    id = e.id,
                    deletes = e.features.deleteIds,
                    adds = e.features.adds,
                    updates = e.features.updates
                }).ToList();
            return _featureService.ApplyEditsFeatureServer(folder, serviceName, applyEdits);
        }


    }
}
