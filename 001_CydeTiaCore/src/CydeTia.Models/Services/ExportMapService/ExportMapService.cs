/*
 * Serves map images and cached tiles for configured map services. ExportMapAsync turns request
 * parameters into a bounding box, pixel size and option dictionary, then renders the selected
 * layers with RenderAsync. The tile methods look up a server config, check its licence, build a
 * Tile keyed by a WMS layer URL and hand it to the shared TileRenderer. BuildTilesAsync walks
 * every tile of the requested levels, reports progress through a SignalR-style hub and reads
 * per-level tile counts and sizes from the geocache folder on disk.
 */
using Elmah;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Helpers.MapTiles;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using NetTopologySuite.Geometries;
using GeoCache.Core;
using GeoCache.Extensions.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Helpers;

namespace CydeTia.Services
{
    /// <summary>
    ///     这是导出地图图片的服务端实现(参照ArcGIS Server导出地图服务)
    /// </summary>
    public class ExportMapService : ImageService
    {
        private readonly LicenseService _licenseServiceImpl;
        private readonly TileRenderer _tileRenderer;

        /// <summary>
        /// Each service instance creates its own licence checker and tile renderer, and every tile
        /// method reuses them.
        /// </summary>
        public ExportMapService()
        {
            _licenseServiceImpl = new LicenseService();
            _tileRenderer = new TileRenderer();
        }

        public async Task<Image> ExportMapAsync(ExportMapParameters parameter, string folder, string serverName)
        {
            var serverConfig = MetaDataConfigHelper.GetServerConfig(folder, serverName, GlobalConstant.mapServerType);
            var layerConfigs = serverConfig.LayerConfigs;

            if (!string.IsNullOrEmpty(parameter.layers))
            {
                // The layers value has the layerConcat marker removed and is split on commas into
                // numeric UI ids, so "1, 3" keeps the configs whose UIId is 1 or 3. A non-numeric
                // entry makes int.Parse throw.
                var layerIds = parameter.layers.Replace(GlobalConstant.layerConcat, string.Empty).Split(',')
                    .Select(l => int.Parse(l.Trim())).ToArray();
                layerConfigs = layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            }

            var dic = new StringDictionary();

            // Width and height default to 400 by 400 pixels; a size of "800,600" gives width 800
            // and height 600.
            var size = new[] {400, 400};
            if (!string.IsNullOrEmpty(parameter.size))
                size = parameter.size.Split(',').Select(s => int.Parse(s.Trim())).ToArray();

            var bbox = "111.40373697115986,25.179975808799994,114.60062230822415,27.062788029799996";
            if (!string.IsNullOrEmpty(parameter.bbox))
            {
                bbox = parameter.bbox;
                // A bbox sent as a JSON envelope is flattened to "xmin,ymin,xmax,ymax" so the rest
                // of the method only handles the comma form.
                if (bbox.Contains("xmin"))
                {
                    dynamic decode = Json.Decode(bbox);
                    bbox = string.Format("{0},{1},{2},{3}", decode.xmin, decode.ymin, decode.xmax, decode.ymax);
                }

                //投影转换
                if (parameter.bboxSR != GlobalConstant.wkid_102100.ToString())
                {
                    // Any bboxSR other than the string form of wkid_102100 is read as JSON with a
                    // wkt property, and the bbox corners are reprojected from that WKT into
                    // 102100.
                    dynamic obj = JsonConvert.DeserializeObject(parameter.bboxSR);
                    string bboxSr = obj.wkt.ToString();
                    var coords = bbox.Split(',').Select(c => double.Parse(c.Trim())).ToArray();
                    AdjustCoords(ref coords, bboxSr, GlobalConstant.wkid_102100);
                    bbox = string.Join(",", coords);
                }
                else
                {
                    var sr = Singleton.Lookup[GlobalConstant.wkid_102100];
                }
            }

            dic.Add("BBOXSR", "102113");
            dic.Add("LAYERS", size[0].ToString());
            dic.Add("SIZE", size[1].ToString());

            var transparent = GlobalConstant.imageTransparentFalse;
            if (parameter.transparent)
            {
                transparent = GlobalConstant.imageTransparentTrue;
            }
            dic.Add("TRANSPARENT", transparent);

            dic.Add("DPI", GlobalConstant.dpi);
            dic.Add("f", GlobalConstant.image);
            dic.Add("FORMAT", "png");
            dic.Add("BBOX", bbox);

            // The bbox passed here is the same string stored under BBOX, already in 102100 when a
            // bboxSR was given.
            var image = await RenderAsync(layerConfigs, dic, size[0], size[1], bbox, GlobalConstant.wkid_102100);

            return image;
        }

        /// <summary>
        ///     下载KMZ并生成缓存
        /// </summary>
        public async Task<byte[]> GenerateKmzTileAsync(string folder, string serviceName, string serverType)
        {
            //获取瓦片
            var level = 9;
            var x = 227;
            var y = 35;
            // GetTileAsync takes x as its row argument and y as its column argument, so it builds
            // the same Tile(35, 227, 9) as the one built just below.
            var kmzBytes = await GetTileAsync(folder, serviceName, level, x, y);

            //生成缓存
            var west = 0;
            var south = 0;
            var serverConfig = MetaDataConfigHelper.GetServerConfigOrDefault(folder, serviceName, serverType);
            var tile = new Tile(new WmsLayer(string.Format(GlobalConstant.wms_format_url, "MAPS", serverConfig.Id)), y,
                x, level);
            // The tile's envelope comes from its X, Y and Z, and KmlService then packages the
            // rendered KMZ bytes with that envelope into the returned tile.
            var envelope = CoordinateProjection.GetTileEnvelope((int) tile.X, (int) tile.Y, tile.Z, ref west, ref south, 0);
            return new KmlService().CreateTile(kmzBytes, envelope, y, x, level, serverConfig);
        }

        public async Task BuildTilesAsync(BuildTilesRequest buildTilesRequest)
        {
            var serverConfig = MetaDataConfigHelper.FindServerConfig(buildTilesRequest.ServiceId, false);
            // The licence is checked before anything is rendered, so a disabled service fails
            // before any tiles are built.
            _licenseServiceImpl.ValidateServiceEnabled(serverConfig.Id);
            var layerConfigs = serverConfig.LayerConfigs;
            dynamic hubContext = HubHelper.GetCurrentHub(buildTilesRequest.ConnectionHubId);
            var current = 0;
            foreach (var level in buildTilesRequest.Levels)
            {
                hubContext.addMessage(string.Format(GlobalConstant.communicateLevel, level));
                // GetTileInfoByLevel returns the inclusive row and column ranges that cover the
                // service's full extent at this level.
                var t = CoordinateProjection.GetTileInfoByLevel(serverConfig.FullExtent, level);
                var rowRange = t.Item1;
                var columnRange = t.Item2;
                hubContext.addMessage(GlobalConstant.communicatePrepareTiles);

                // total() is called once per level, just before that level's tiles are rendered.
                hubContext.total();
                for (var column = columnRange.Item1; column <= columnRange.Item2; column++)
                {
                    for (var row = rowRange.Item1; row <= rowRange.Item2; row++)
                    {
                        var tile = new Tile(new WmsLayer(string.Format(GlobalConstant.wms_format_url, "MAPS", serverConfig.Id)), row, column,
                            level);
                        current++;
                        // A failing tile is reported to the client and logged, and the loop
                        // carries on with the next tile instead of aborting the level.
                        try
                        {
                            await _tileRenderer.RenderTileAsync(tile, layerConfigs, false);
                        }
                        catch (Exception e)
                        {
                            hubContext.addMessage("生成该Layer缓存出错, 错误原因：" + e.Message);
                            ErrorLog.GetDefault(HttpContext.Current).Log(new Error(e));
                        }
                        // send() runs after every tile, failed or not, so the client gets one
                        // progress call per tile.
                        hubContext.send();
                    }
                }
                // Once a level is finished, its tile count and storage size are read back from
                // disk and reported to the client.
                BuildTiles(buildTilesRequest, buildTilesRequest.ConnectionHubId, level);
            }
            hubContext.addMessage(GlobalConstant.communicateMapTilesComplete);
            hubContext.ended();
        }

        private void BuildTiles(BuildTilesRequest buildTilesRequest, string connectionHubId, int level)
        {
            int tilesCreated;
            double storage;
            GetCurrentTilesStorage(buildTilesRequest.ServiceId, level, out tilesCreated, out storage);
            dynamic hubContext = HubHelper.GetCurrentHub(connectionHubId);
            // finished reports the level with the PNG count and directory size that
            // GetCurrentTilesStorage found.
            hubContext.finished(level, tilesCreated, storage);
        }

        public List<TilesStatus> CurrentTilesStatuses(int serviceId)
        {
            var serverConfig = MetaDataConfigHelper.FindServerConfig(serviceId, false);
            var list = new List<TilesStatus>();
            // Builds one status row for each level listed in GlobalConstant.TilesLevels, whether
            // or not any tiles exist for it yet.
            foreach (var item in GlobalConstant.TilesLevels)
            {
                var tuple = CoordinateProjection.GetTileInfoByLevel(serverConfig.FullExtent, item.level);
                var rowRange = tuple.Item1;
                var columnRange = tuple.Item2;
                int tilesCreated;
                double storage;
                GetCurrentTilesStorage(serviceId, item.level, out tilesCreated, out storage);
                list.Add(new TilesStatus
                {
                    Level = item.level,
                    Scale = item.scale,
                    TotalTiles = (double) (columnRange.Item2 - columnRange.Item1 + 1)*(double) (rowRange.Item2 - rowRange.Item1 + 1),
                    TilesCreated = tilesCreated,
                    Storage = storage
                });
            }
            return list;
        }

        private void GetCurrentTilesStorage(int serviceId, int level, out int tilesCreated, out double storage)
        {
            // The path segments are joined directly, with no separators between "MAPS", the
            // service id and the level.
            var folder = string.Format("{0}{1}{2}{3}{4}", HttpRuntime.AppDomainAppPath, GlobalConstant.GeocacheFolder,
                "MAPS",
                serviceId, level);
            tilesCreated = 0;
            storage = 0;
            // A level with no folder yet reports zero tiles and zero storage. Otherwise every PNG
            // in all subfolders is counted.
            if (System.IO.Directory.Exists(folder))
            {
                tilesCreated = System.IO.Directory.GetFiles(folder, "*.png", System.IO.SearchOption.AllDirectories).Length;
                storage = DirectoryHelper.DirectorySize(new System.IO.DirectoryInfo(folder));
            }
        }

        public async Task<byte[]> GetTileAsync(string folder, string serverName, int level, int row, int column)
        {
            var serverConfig = MetaDataConfigHelper.GetServerConfig(folder, serverName, GlobalConstant.mapServerType);
            _licenseServiceImpl.ValidateServiceEnabled(serverConfig.Id);
            var layerConfigs = serverConfig.LayerConfigs;
            // Rows and columns are passed to Tile in column-then-row order; GetWmtsTile below uses
            // the same order.
            var tile = new Tile(new WmsLayer(string.Format(GlobalConstant.wms_format_url, "MAPS", serverConfig.Id)), column,
                row,
                level);
            return await _tileRenderer.RenderTileAsync(tile, layerConfigs, false);
        }

        /// <summary>
        ///     生成WMTS的切片
        /// </summary>
        public async Task<byte[]> GetWmtsTile(string folder, string serverName, string layerName, int level, int row,
            int column)
        {
            var serverConfig = MetaDataConfigHelper.GetServerConfig(folder, serverName, GlobalConstant.mapServerType);
            _licenseServiceImpl.ValidateServiceEnabled(serverConfig.Id);
            // The layer is chosen by name and exactly one must match: no match or several matches
            // throw a CustomException naming the layer.
            var layerConfig = serverConfig.LayerConfigs.Where(l => l.Name == layerName).ToList();
            if (layerConfig.Count != 1)
            {
                throw new CustomException(GlobalConstant.layerConfigException + layerName);
            }
            // The WMS layer URL uses the matched layer's Id, not the server's, so its cache path
            // differs from tiles made by GetTileAsync.
            var tile = new Tile(new WmsLayer(string.Format(GlobalConstant.wms_format_url, "MAPS", layerConfig[0].Id)), column,
                row, level);
            return await _tileRenderer.RenderTileAsync(tile, layerConfig, false);
        }

        private void AdjustCoords(ref double[] coords, string inSpatialRef, int outWkid)
        {
            // The transform is built from the input WKT to the spatial reference registered under
            // outWkid in Singleton.Lookup.
            var ct = SpatialReferenceHelper.BuildTrans(inSpatialRef, Singleton.Lookup[outWkid]);
            var isWGS = false;
            // The WGS flag is set only when the target is wkid_4326.
            if (outWkid == GlobalConstant.wkid_4326)
            {
                isWGS = true;
            }
            // coords holds xmin, ymin, xmax, ymax, so the two corner points are transformed in
            // place, as pairs (0,1) and (2,3).
            SpatialReferenceHelper.Transform(ref coords[0], ref coords[1], ct, isWGS);
            SpatialReferenceHelper.Transform(ref coords[2], ref coords[3], ct, isWGS);
        }
    }
}
