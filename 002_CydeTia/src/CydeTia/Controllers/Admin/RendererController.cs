/*
 * Builds legend data for a project's layers. It loads the service configuration by project name,
 * keeps every layer when layerId is null or only those whose UIId equals it, and pairs each kept
 * layer with the legend from its renderer. A layerId with no match yields an empty layers list.
 */
using System.Collections.Generic;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Helpers;
using ServiceLayerManagement;

namespace LayerLegends
{
	internal class LayerLegendController
	{
		private RendererHelper _rendererHelper = new RendererHelper();
		internal object GetLayerLegends(string siteName,
			string username,
			string projectName,
			int? layerId)
		{

			List<LayerConfig> layerConfigs = ServiceLayerHelpers.GetServiceConfig(siteName, username, projectName).LayerConfigs;
			List<LayerWithLegendJs> resultList = new List<LayerWithLegendJs>();
			foreach (var layerConfig in layerConfigs)
			{
				if (!layerId.HasValue || layerConfig.UIId == layerId.Value)
				{
					resultList.Add(new LayerWithLegendJs
					{
						layerId = layerConfig.UIId,
						layerName = layerConfig.Name,
						layerType = "feature",
						minScale = layerConfig.VisibleRange,
						maxScale = 0,
						legend = _rendererHelper.GetRenderInfo(layerConfig).GetLegend(),
					});
				}
			}
			return new { layers = resultList };
		}
	}
}
