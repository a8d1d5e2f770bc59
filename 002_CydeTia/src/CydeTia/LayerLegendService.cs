/*
 * Builds legend entries for the layers in a service configuration looked up by role, user and
 * application, with one entry per layer config, and returns the list wrapped in a result object.
 */
using System.Collections.Generic;
using CydeTia.Helpers;
using CydeTia.Models;
using ServiceLayerManagement;

namespace LayerLegendExport {
    internal class LayerLegendService {
        private RendererHelper _rendererHelper;

        internal object BuildLayerLegends(string sRole, string user_id, string applicationId) {
            // The configuration is fetched once, and its layer configs set the count and order of
            // entries.
            var rel = ServiceLayerHelpers.GetServiceConfig(sRole, user_id, applicationId);
            var layerConfigs = rel.LayerConfigs;
            List<LayerWithLegendJs> list = new List<LayerWithLegendJs>();
            foreach (var t in layerConfigs) {

                // Each legend is built from render info that the constructor's renderer helper
                // creates for that layer config.
                list.Add(new LayerWithLegendJs() {
                    layerId = t.UIId,
                    layerName = t.Name,
                    layerType = "",
                    minScale = t.VisibleRange,
                    maxScale = 0,
                    legend = _rendererHelper.GetRenderInfo(t).GetLegend()
                });
            }

            return new ResultWrapper<List<LayerWithLegendJs>>(list);
        }
        public LayerLegendService () {
            _rendererHelper = new RendererHelper();
        }

    }
}
