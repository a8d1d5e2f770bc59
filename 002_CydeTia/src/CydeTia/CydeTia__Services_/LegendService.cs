/*
 * Builds a legend response for every layer of one service configuration. Each entry is labelled
 * "Feature Layer" and carries its UI id, its name and the legend from the render helper. minScale
 * takes the layer's VisibleRange, and maxScale is fixed at 0.
 */
using CydeTia.Configs;
using System.Collections.Generic;
using System.Web;
using CydeTia.Helpers;
using CydeTia.Models;

namespace CydeTia.Services
{
    class LegendService
    {
        RendererHelper _renderHelper = new RendererHelper();

        internal object GetLegend(string folder, string serviceName, string serverType)
        {
            var layerConfigs = MetaDataConfigHelper.GetServerCongfig(folder, serviceName, serverType).LayerConfigs;
            List<LayerWithLegendJs> layers = new List<LayerWithLegendJs>();
            foreach (var layerConfig in layerConfigs)
            {
                layers.Add(new LayerWithLegendJs
                {
                    layerId = layerConfig.UIId,
                    layerName = layerConfig.Name,
                    layerType = "Feature Layer",
                    minScale = layerConfig.VisibleRange,
                    maxScale = 0,
                    legend = _renderHelper.GetRenderInfo(layerConfig).GetLegend()
                });
            }
            return new { layers = layers };
        }
    }
}
