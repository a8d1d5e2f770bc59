/*
 * Serves map images and tiles for configured services: a bbox-driven map export, single service or
 * layer tiles, a KML overlay for one tile, bulk tile building with progress pushed to a hub, and
 * per-level cache statistics. Service and layer configurations come from ServiceLayerHelpers, and
 * tile requests pass the license check on the service id before rendering. Every tile path builds
 * a WmsLayer and a Tile from the same formatted URL pattern and hands them to one shared
 * TileCacheRenderer, so tiles built in bulk and tiles fetched singly go through the same renderer.
 * Cache statistics are read back from a per-service, per-level folder on disk.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CydeTia;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Helpers.MapTiles;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services;
using NetTopologySuite.Geometries;
using Envelope = NetTopologySuite.Geometries.Envelope;
using Newtonsoft.Json;
using App.Errors;
using KmlExport3;
using Licensing3;
using Localization;
using ServiceLayerManagement;
using TileRendering;
using Tile = GeoCache.Extensions.Base.Tile;

namespace App.Tiles
{
    #region MapTileService

    internal class MapTileService : CommonMapImageService
    {
        private TileCacheRenderer _tileCacheRenderer;
        private LicenseGate _licenseGate;

        /// <summary>
        /// Each instance owns its own renderer and license gate, so all calls on one service object
        /// share one TileCacheRenderer.
        /// </summary>
        public MapTileService()
        {
            _tileCacheRenderer = new TileCacheRenderer();
            _licenseGate = new LicenseGate();
        }

        /// <summary>
        /// Turns export parameters into a request dictionary and renders one image. Missing size
        /// falls back to 400x400 and missing bbox to a fixed default extent. The bbox is passed on
        /// in the 102100 reference, which the crs entry also declares.
        /// </summary>
        internal Image ExportMap(ExportMapParameters exportMapParameters, string folder, string serverName)
        {
            var layerConfigs = ServiceLayerHelpers.GetServiceConfig(folder, serverName, StringResources.GetString2(12532)).LayerConfigs;
            if (!string.IsNullOrEmpty(exportMapParameters.layers))
            {
                // The literal "layers" is stripped before splitting, so "layers1,3" becomes "1,3"
                // and keeps only layers whose UIId is 1 or 3. Any non-numeric piece makes
                // int.Parse throw.
                var layerIds = exportMapParameters.layers.Replace("layers", "").Split(',').Select(l => int.Parse(l.Trim())).ToArray();
                layerConfigs = layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            }

            var dc = new StringDictionary();
            var size = new[] { 400, 400 };
            if (!string.IsNullOrEmpty(exportMapParameters.size))
            {
                // For "800,600" this gives size[0]=800 as width and size[1]=600 as height. A
                // single value leaves size[1] missing, and the height lookup then throws.
                size = exportMapParameters.size.Split(',').Select(s => int.Parse(s.Trim())).ToArray();
            }
            var bbox = "-20037508.34, -20037508.34, 20037508.34, 20037508.34";
            if (!string.IsNullOrEmpty(exportMapParameters.bbox))
            {
                bbox = exportMapParameters.bbox;
                // A bbox already in 102100 is used as given, and only other references go through
                // TransformBbox.
                if (!string.IsNullOrEmpty(exportMapParameters.bboxSR) && exportMapParameters.bboxSR != 102100.ToString())
                {
                    var bboxArray = bbox.Split(',').Select(b => double.Parse(b)).ToArray();

                    dynamic spatialReference = JsonConvert.DeserializeObject(exportMapParameters.bboxSR);
                    // bboxSR may be a JSON object, whose wkid is used, or a bare value such as
                    // 4326, whose text is used directly.
                    TransformBbox(ref bboxArray, spatialReference is Newtonsoft.Json.Linq.JObject ? (string)spatialReference.wkid.ToString() : (string)spatialReference.ToString());
                    // The transformed corners are joined back into the comma-separated form that
                    // the dictionary and renderer expect.
                    bbox = string.Join(",", bboxArray.Select(p => p.ToString()).ToArray());
                }
            }

            dc.Add(StringResources.GetString2(17392), StringResources.GetString2(17408));
            dc.Add("width", size[0].ToString());
            dc.Add("height", size[1].ToString());

            //set transparent
            string transparent = "FALSE";
            if (exportMapParameters.transparent)
            {
                transparent = "TRUE";
            }

            dc.Add("transparent", transparent);
            dc.Add("version", "1.3.0");
            dc.Add("crs", "EPSG:102100");
            dc.Add(StringResources.GetString2(11362), StringResources.GetString2(17576));
            dc.Add("bbox", bbox);

            // The bbox string and the numeric reference are passed alongside the dictionary, so
            // they must match its bbox and crs entries.
            return RenderMapImage(layerConfigs, dc, size[0], size[1], bbox, 102100);
        }

        /// <summary>
        /// Builds a KML overlay for one fixed tile at level 9, row 227, column 35. It fetches the
        /// tile bytes, works out that tile's envelope, and wraps both with the service config.
        /// </summary>
        internal byte[] ExportTileKml(string folder, string serverName, string serviceType)
        {
            int level = 9;
            int row = 227;
            int column = 35;
            // Blocks on the async tile fetch, so this method returns only after the tile is
            // rendered.
            byte[] tileBytes = GetTileAsync(folder, serverName, level, row, column).Result;
            int offsetX = 0;
            int offsetY = 0;
            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serverName, serviceType);
            var tile = new Tile(new WmsLayer(string.Format(StringResources.GetString2(14572), StringResources.GetString2(17604), serviceConfig.Id)), column, row, level);
            // offsetX and offsetY start at 0 and are passed by reference, but only the returned
            // envelope is used afterwards.
            Envelope envelope = CoordinateProjection.GetTileEnvelope((int)tile.X, (int)tile.Y, tile.Z, ref offsetX, ref offsetY, 0);
            return new KmlExportService().GenerateAcetateImageKmlOverlay(tileBytes, envelope, column, row, level, serviceConfig);
        }

        /// <summary>
        /// Renders every tile of each requested level across the service's full extent and awaits
        /// each tile in turn. The license check runs once before any rendering, and the hub is
        /// disposed only after all levels finish.
        /// </summary>
        internal async Task BuildTilesAsync(BuildTilesRequest buildTilesRequest)
        {
            var serviceConfig = ServiceLayerHelpers.GetServiceById(buildTilesRequest.ServiceId);
            _licenseGate.ValidateServiceConfigById(serviceConfig.Id);
            var layerConfigs = serviceConfig.LayerConfigs;
            var connectionHub = HubHelper.GetCurrentHub(buildTilesRequest.ConnectionHubId);
            Tuple<int, int> levelTileRowRange;
            Tuple<int, int> levelTileColumnRange;
            int createdTileCount = 0;

            foreach (int level in buildTilesRequest.Levels)
            {
                connectionHub.pushMessage(string.Format("Build tiles at Level({0}) started...", level));
                var lvInfo = CoordinateProjection.GetTileInfoByLevel(serviceConfig.FullExtent, level);
                // The level info holds column range in Item1 and row range in Item2. Both bounds
                // are inclusive, hence the +1 in the loops below.
                levelTileRowRange = lvInfo.Item2;
                levelTileColumnRange = lvInfo.Item1;
                for (int row = levelTileRowRange.Item1; row < levelTileRowRange.Item2+1; row++)
                {
                    for (int column = levelTileColumnRange.Item1; column < levelTileColumnRange.Item2+1; column++)
                    {
                        await _tileCacheRenderer.GetTileBytesAsync(new Tile(new WmsLayer(string.Format(StringResources.GetString2(14572), StringResources.GetString2(17604), serviceConfig.Id)), column, row, level), layerConfigs, false);
                        createdTileCount++;

                        // Progress is pushed in batches of 50. DisplayStatus returns 0, which
                        // resets the counter, so a level with 120 tiles pushes 50, 50, then the
                        // remaining 20 after its loops.
                        if (createdTileCount == 50)
                        {
                            createdTileCount = DisplayStatus(buildTilesRequest.ConnectionHubId, createdTileCount);
                        }
                    }
                }
                // Flushes the partial batch before the level summary, so the counts already pushed
                // add up to the level's total.
                createdTileCount = DisplayStatus(buildTilesRequest.ConnectionHubId, createdTileCount);
                DisplayStatusForTileLevel(buildTilesRequest, buildTilesRequest.ConnectionHubId, level);


                levelTileRowRange = null;
                levelTileColumnRange = null;
                
            }
            connectionHub.pushMessage(string.Format("Map tile building is done"));
            connectionHub.Dispose();
        }

        /// <summary>
        /// Sends the count to the hub and always returns 0 so callers can reset their counter in
        /// the same statement.
        /// </summary>
        private int DisplayStatus(string connectionHubId, int createdTileCount)
        {
            var connectionHub = HubHelper.GetCurrentHub(connectionHubId);
            connectionHub.pushTileCount(createdTileCount);

            return 0;
        }

        /// <summary>
        /// Reports a level's on-disk file count and total size, read after the level's tiles were
        /// rendered.
        /// </summary>
        private void DisplayStatusForTileLevel(BuildTilesRequest buildTilesRequest, string connectionHubId, int level)
        {
            var connectionHub = HubHelper.GetCurrentHub(connectionHubId);
            int tilesCreated;
            double fileSizes;
            GetCountAndSzie(buildTilesRequest.ServiceId, level, out tilesCreated, out fileSizes);

            connectionHub.pushTileLevelStatus(level, tilesCreated, fileSizes);
        }

        /// <summary>
        /// Builds one status row per entry in GlobalConstant.TilesLevels. It compares the tiles
        /// expected over the service's full extent with the files found on disk.
        /// </summary>
        internal List<TilesStatus> GetTilesStatus(int serviceId)
        {
            var service = ServiceLayerHelpers.GetServiceById(serviceId);
            List<TilesStatus> StatusList = new List<TilesStatus>();

            foreach (TileLevel aTile in GlobalConstant.TilesLevels)
            {
                var levelInfo = CoordinateProjection.GetTileInfoByLevel(service.FullExtent, aTile.level);
                var levelTileRowRange = levelInfo.Item1;
                var levelTileColumnRange = levelInfo.Item2;
                int aFilesCount;
                double aFilesSize;
                GetCountAndSzie(serviceId, aTile.level, out aFilesCount, out aFilesSize);
                StatusList.Add(
                    new TilesStatus 
                    {
                        Level = aTile.level,
                        Scale = aTile.scale,
                        TotalTiles = ((double)levelTileRowRange.Item2 - (double)levelTileRowRange.Item1 + 1) * ((double)levelTileColumnRange.Item2 - (double)levelTileColumnRange.Item1 + 1),
                        TilesCreated = aFilesCount,
                        Storage = aFilesSize
                    }
                );
            }

            return StatusList;
        }

        /// <summary>
        /// The folder path combines the app root, fixed resource segments, the service id and the
        /// level formatted with a resource format string.
        /// </summary>
        private void GetCountAndSzie(int serviceId, int level, out int tilesCreated, out double fileSizes)
        {
            string targetDirectory = string.Format(StringResources.GetString2(17692), System.Web.HttpRuntime.AppDomainAppPath, StringResources.GetString2(17732), StringResources.GetString2(17604), serviceId, level.ToString(StringResources.GetString2(17758)));

            tilesCreated = 0;
            fileSizes = 0;
            // A level with no folder yet reports 0 tiles and 0 size instead of throwing.
            if (Directory.Exists(targetDirectory))
            {
                // Only .jpeg files are counted, searched through all subfolders. The size comes
                // from DirectoryHelper and covers whatever the folder holds.
                tilesCreated = Directory.GetFiles(targetDirectory, "*.jpeg", SearchOption.AllDirectories).Length;
                DirectoryInfo di = new DirectoryInfo(targetDirectory);
                fileSizes = DirectoryHelper.DirectorySize(di);
            }
        }

        /// <summary>
        /// Resolves the service config, passes the license check and renders the whole-service tile
        /// at the given level, row and column through the shared renderer.
        /// </summary>
        internal async Task<byte[]> GetTileAsync(string folder, string serverName, int level, int row, int column)
        {
            var serviceConfig = ServiceLayerHelpers.GetServiceConfig(folder, serverName, StringResources.GetString2(12532));
            _licenseGate.ValidateServiceConfigById(serviceConfig.Id);
            var layerConfigs = serviceConfig.LayerConfigs;

            //wmsLayer는 request 받는 서버의 URL.
            var wmsLayer = new WmsLayer(string.Format(StringResources.GetString2(14572), StringResources.GetString2(17604), serviceConfig.Id));
            var tile = new Tile(wmsLayer, column, row, level);

            return await _tileCacheRenderer.GetTileBytesAsync(tile, layerConfigs, false);
        }

        /// <summary>
        /// Renders a tile for one named layer only. The WmsLayer URL uses the layer's own id and a
        /// different resource segment from service tiles.
        /// </summary>
        internal async Task<byte[]> GetLayerTileAsync(string folder, string serverName, string layerName, int level, int row, int column)
        {
            var serviceConfig = ServiceLayerHelpers.GetServiceConfig(folder, serverName, StringResources.GetString2(12532));
            _licenseGate.ValidateServiceConfigById(serviceConfig.Id);

            var layerConfigs = serviceConfig.LayerConfigs;
            var layerConfigList = layerConfigs.Where(l => l.Name == layerName).ToList();
            // Exactly one layer must carry the name, so both a missing name and a duplicated name
            // raise UnsupportedServerException.
            if (Convert.ToInt32(layerConfigList.Count) != 1)
            {
                throw new UnsupportedServerException(String.Format("Cannot find layer({0})", layerName));
            }
            var wmsLayer = new WmsLayer(string.Format(StringResources.GetString2(14572), StringResources.GetString2(62140), layerConfigList[0].Id));
            var tile = new Tile(wmsLayer, column, row, level);            
            return await _tileCacheRenderer.GetTileBytesAsync(tile, layerConfigList, false);
        }

        /// <summary>
        /// Rewrites the bbox in place, corner by corner. (bbox[0], bbox[1]) and (bbox[2], bbox[3])
        /// each go through the source transform and then the target transform. The array must hold
        /// at least four values.
        /// </summary>
        private void TransformBbox(ref double[] bbox, string sourceReference)
        {
            var sourceTransform = CoordinateTransformFactory.CreateTransform(sourceReference, StringResources.GetString2(7210));
            var targetTransform = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(7210), StringResources.GetString2(6338));
            CoordinateTransformFactory.TransformPoint(ref bbox[0], ref bbox[1], sourceTransform, true);
            CoordinateTransformFactory.TransformPoint(ref bbox[2], ref bbox[3], sourceTransform, true);
            CoordinateTransformFactory.TransformPoint(ref bbox[0], ref bbox[1], targetTransform, false);
            CoordinateTransformFactory.TransformPoint(ref bbox[2], ref bbox[3], targetTransform, false);
        }
    }

    #endregion
}
