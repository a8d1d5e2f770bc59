/*
 * Builds offline replicas of a map service and applies edits sent back from them. CreateReplica
 * reads the service's layer config and can narrow it to the requested layer ids. It then queries
 * each layer's features inside the request geometry and wraps them per layer. SynchronizeReplica
 * reshapes replica edit JSON into feature-server edit batches and hands them to FeatureService.
 * Both helper services are created once in the constructor and shared by these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using Newtonsoft.Json;

namespace CydeTia.Services
{
    public class ReplicaService
    {
        private readonly FeatureService _featureService;
        private readonly QueryService _queryService;

        public async Task<object> CreateReplica(string folder, string serviceName, CreateReplicaRequest request) {
            List<LayerDataResponse> layersData = new List<LayerDataResponse>();
            List<LayerConfig> layers = MetaDataConfigHelper
                .GetServerConfig(folder, serviceName, "")
                .LayerConfigs;
            
            if (!string.IsNullOrEmpty(request.layers))
            {
                // A value such as "0, 3" becomes [0, 3], and only layers whose UIId is in that set
                // are kept. A non-numeric entry makes int.Parse throw, while ids missing from the
                // config are simply dropped.
                int[] layerIds = request.layers.Split(',').Select(s => int.Parse(s.Trim())).ToArray();
                layers = layers.Where(l => layerIds.Contains(l.UIId)).ToList();
            }

            // Each query is awaited before the next one starts, so layersData follows config
            // order, not the order of the requested ids.
            foreach (LayerConfig l in layers)
            {
                var layerData = new LayerDataResponse
                {
                    id = l.UIId,
                    features = ((QueryJsonResponse)await _queryService.QueryData(
                        new QueryParameters
                        {
                            outFields = "*",
                            geometry = request.geometry,
                            geometryType = request.geometryType,
                            inSR = request.inSR.ToString(),                                                          
                        }, 
                        l
                    )).features
                };
                layersData.Add(layerData);
            }
            // replicaID is a new GUID on every call and is not kept anywhere in this class.
            return new
            {
                id = "myReplicaID",
                replicaName = request.replicaName,
                replicaID = Guid.NewGuid(),
                responseType = 0,
                generateResult = "layersData",
                layersData = layersData
            };
        }

        public object SynchronizeReplica(string folder, string serviceName, SynchronizeReplicaRequest request) {
            // request.edits must be a JSON array. For each layer id, its deleteIds, adds and
            // updates are moved into the flat shape that ApplyEditsFeatureServer takes.
            List<ApplyEditFeatureServer> edits = JsonConvert
                .DeserializeObject<List<ApplyEditReplica>>(request.edits)
                .Select(e => new ApplyEditFeatureServer
                {
                    id = e.id,
                    deletes = e.features.deleteIds,
                    adds = e.features.adds,
                    updates = e.features.updates
                }).ToList();
            var result = _featureService.ApplyEditsFeatureServer(folder, serviceName, edits);
            return result;
        }

        public ReplicaService() {
            _featureService = new FeatureService();
            _queryService = new QueryService();
        }
    }
}
