/*
 * Returns legend data for a configured service's layers, either all of them or only those whose
 * UIId matches layerId, each built from that layer's renderer and wrapped in a ResponseWrapper2.
 */
using System.Collections.Generic;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;

namespace CydeTia.Services
{
    public class LegendService
    {
        private readonly RendererHelper _rendererHelper;

        public object GetLegend(string folder, string serviceName,string serverType ,int? layerId)
        {
            var layerConfigs = MetaDataConfigHelper.GetServerConfig(folder,serviceName,serverType).LayerConfigs;
            var layerLegends = new List<LayerWithLegendJs>();

            foreach (var layerConfig in layerConfigs)
            {
                // A null layerId selects every layer; several layers sharing the requested UIId
                // would all be included.
                if (!layerId.HasValue || layerConfig.UIId == layerId.Value)
                {
                    // Every entry is labelled a feature layer, with the visible range as minScale
                    // and maxScale fixed at 0.
                    layerLegends.Add(new LayerWithLegendJs()
                    {
                        layerId = layerConfig.UIId,
                        layerName = layerConfig.Name,
                        layerType = "Feature Layer",
                        minScale = layerConfig.VisibleRange,
                        maxScale = 0,
                        legend = _rendererHelper.GetRenderInfo(layerConfig).GetLegend()
                    });
                }
            }

            return new ResponseWrapper2<List<LayerWithLegendJs>>(layerLegends);
        }

        public LegendService()
        {
            _rendererHelper = new RendererHelper();
        }
    }
}
