/*
 * Handles replica create and synchronize requests for a feature service. CreateReplica looks up
 * the "FeatureServer" layer configuration for the AOI type and login, and narrows it to the
 * requested layer ids if any are given. It then queries each remaining layer for features within
 * the request geometry and returns an anonymous object with new identifiers and the features for
 * each layer. SynchronizeReplica reshapes replica edits from JSON into feature-server edits and
 * passes them to the feature editor with the same AOI type and login.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using CydeTia.Models;
using CydeTia.Configs;
using FeatureService.Query;
using FeatureEditing;
using ServiceLayerManagement;

namespace ReplicaServices
{

    internal class ReplicaService
    {

        private FeatureQueryService featureService = new FeatureQueryService();

        private FeatureLayerEditor featureEditor = new FeatureLayerEditor();

        internal Object CreateReplica(String aoiType, String login, CreateReplicaRequest request)
        {
            List<LayerDataResponse> layers = new List<LayerDataResponse>();

            //Get a list of layer names
            List<LayerConfig> lazyConfig = ServiceLayerHelpers.GetServiceConfig(aoiType, login, "FeatureServer").LayerConfigs;

            //only a subset of layers are requested
            if (!String.IsNullOrEmpty(request.layers))
            {
                // The ids are split on commas, trimmed and compared with UIId. For example, "0, 3"
                // keeps only layers 0 and 3, in configuration order. Any entry that is not an
                // integer makes int.Parse throw.
                int[] layerIds = request.layers.Split(',').Select(s => int.Parse(s.Trim())).ToArray();
                lazyConfig = lazyConfig.Where(l => layerIds.Contains(l.UIId)).ToList();
            }

            foreach (LayerConfig layerConfig in lazyConfig)
            {
                LayerDataResponse layerData = new LayerDataResponse();
                layerData.id = layerConfig.UIId;

                // Each layer is queried on its own with a fixed field list and the request's
                // geometry, geometry type and input spatial reference. The result is cast to
                // QueryJsonResponse, so any other returned type throws an InvalidCastException.
                QueryJsonResponse layer = (QueryJsonResponse)featureService.QueryFeatures(new QueryParameters
                {
                    outFields = "WKB_GEOMETRY, FID, ID, GROUP_CODE, PLAF_DATA, IMAGE_NAME, LAYER_CODE",
                    geometry = request.geometry,
                    geometryType = request.geometryType,
                    inSR = request.inSR
                }, layerConfig);

                layerData.features = layer.features;
                layers.Add(layerData);
            }

            // replicaID and guid come from two separate NewGuid calls, so they differ; replicaID
            // is also wrapped in braces.
            return new
            {
                replicaID = "{" + System.Guid.NewGuid().ToString() + "}",
                replicaName = request.replicaName,
                guid = System.Guid.NewGuid(),
                success = 0,
                servertGen = "1504226128",
                layers = layers
            };
        }

        internal Object SynchronizeReplica(String aoiType, String login, SynchronizeReplicaRequest request)

        {
            // request.edits is a JSON array of per-layer replica edits. Each one keeps its layer
            // id and maps deleteIds to deletes, while adds and updates pass through unchanged.
            List<ApplyEditFeatureServer> edits = JsonConvert.DeserializeObject<List<ApplyEditReplica>>(request.edits)

                .Select(e => new ApplyEditFeatureServer()
                {
                    id = e.id,
                    deletes = e.features.deleteIds,
                    adds = e.features.adds,
                    updates = e.features.updates
                }
                ).ToList();
            return featureEditor.ApplyFeatureServerEdit(aoiType, login, edits);


        }


    }
}
