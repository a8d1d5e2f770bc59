/*
 * Renders map images and cache tiles from a service's layer configs and reports tile-building
 * progress. ExportMapImage parses the request's layer ids, size and bounding box, reprojects the
 * box when it is in another spatial reference, queries each layer through NHibernate criteria with
 * a spatial filter, converts the rows to feature tables and renders them in one MapDocument.
 * BuildTiles and RenderTileBytes pass Tile objects to the shared TileRenderer after the
 * ServiceTracker has initialized the service's caches. BuildTiles and GetTilesStatus count files
 * in the disk cache folder per level and push progress through the hub.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using NetTopologySuite.Geometries;
using Envelope = NetTopologySuite.Geometries.Envelope;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using CydeTia;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Helpers.MapTiles;
using Newtonsoft.Json;
using FeatureDataTable = CydeTia.ExportMaps.Runtime.FeatureDataTable;
using GeoCache.Extensions.Base;
using CydeTia.Models.AdminViewModels;

namespace TileExport
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class TileExportService
    {
        /// <summary>
        /// Used as the SRID of the spatial filter and in the "EPSG:" image srs; a bboxSR equal to
        /// its string form skips reprojection.
        /// </summary>
        private const int WebMercator = 102100;

        /// <summary>
        /// Appears both in the tile layer URLs and in the disk cache path that CountTilesCreated
        /// scans.
        /// </summary>
        private const string AllLayersFolder = "_alllayers";

        private readonly TileRenderer _globalTiler;

        private readonly RendererHelper _rendererHelper;

        private readonly ServiceTracker _serviceTracker;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Image ExportMapImage(ExportMapParameters mapParameters, string provider, string connection)
        {
            var serviceConfig = ServiceConfigs.GetServiceConfig(provider, connection, GlobalConstant.DefaultConfigPath);
            var layerConfigs = serviceConfig.LayerConfigs;
            if (!string.IsNullOrEmpty(mapParameters.layers))
            {
                // Turns "layers:1, 3" into [1, 3]; a non-integer entry throws FormatException, and
                // ids matching no UIId are simply dropped.
                var layerIds = mapParameters.layers.Replace("layers:", "").Split(',').Select(l => int.Parse(l.Trim())).ToArray();
                layerConfigs =
                    layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            }
            var properties = new StringDictionary();
            // Defaults to 400x400; a size string is read as "width,height", so "800,600" gives
            // [800, 600].
            int[] imageSize = { 400, 400 };
            if (!string.IsNullOrEmpty(mapParameters.size))
            {
                imageSize = mapParameters.size.Split(',').Select(s => int.Parse(s.Trim())).ToArray();
            }
            // Placeholder extent used only when the request carries no bbox.
            string bbox = "30,30,30,30";
            bool needProject = false;
            if (!string.IsNullOrEmpty(mapParameters.bbox))
            {
                bbox = mapParameters.bbox;
                // Reprojection happens only when a bboxSR is given and differs from "102100".
                if (!string.IsNullOrEmpty(mapParameters.bboxSR) && mapParameters.bboxSR != WebMercator.ToString())
                {
                    needProject = true;
                    var boxPoints = bbox.Split(',').Select(b => double.Parse(b)).ToArray();
                    // bboxSR may be a JSON object such as {"wkid":4326} or a bare value such as
                    // 4326; both branches yield the string "4326".
                    dynamic def = JsonConvert.DeserializeObject(mapParameters.bboxSR);
                    string wkid = def is Newtonsoft.Json.Linq.JObject ? (string)def.wkid.ToString() : (string)def.ToString();
                    // Converts the corner values in place; the result is joined back into the
                    // comma string that the layer queries parse again.
                    RefactorBBoxPoints(ref boxPoints, wkid);
                    bbox = string.Join(",", boxPoints.Select(p => p.ToString()).ToArray());
                }
            }
            properties.Add("routingformat", "image");

            properties.Add("img.width", imageSize[0].ToString());
            properties.Add("img.height", imageSize[1].ToString());
            properties.Add("img.srs", "EPSG:" + WebMercator.ToString());
            properties.Add("img.background", "#FFFFFF");
            // JPEG is the default; PNG is chosen for transparent requests because JPEG has no
            // alpha channel.
            var format = "jpeg";
            if (mapParameters.transparent) { format = "png"; }
            properties.Add("img.format", format);
            properties.Add("operation", "getmap");
            properties.Add("service", "wms");
            properties.Add("request", "getmap");
            properties.Add("bbox", bbox);

            // tile image dimension
            var mapRender = new MapDocument();
            mapRender.GetImageParameters().ImageSize.Width = imageSize[0];
            mapRender.GetImageParameters().ImageSize.Height = imageSize[1];
            foreach (var layerConfig in layerConfigs)
            {
                var rendererInfo = _rendererHelper.GetRenderInfo(layerConfig);
                var caseFieldName = rendererInfo.GetRenderFieldName();
                FeatureDataTable featureDataTable = null;
                var query = new LayerQuery();
                var session = query.GetSessionFactory(layerConfig);
                var criteria = query.GetCriteria(layerConfig, session);
                // The box is read as xmin,ymin,xmax,ymax while Envelope takes x1,x2,y1,y2, hence
                // the 0,2,1,3 order: "0,10,100,110" gives x 0..100 and y 10..110.
                var extent = bbox.Split(',').Select(p => double.Parse(p.Trim())).ToArray();
                criteria.Add(SpatialRestrictions.Filter(layerConfig.GeoField,
                            new Envelope(extent[0], extent[2], extent[1], extent[3]), WebMercator));
                // Limiting columns to the geometry and render field, each aliased by its own name,
                // is what lets ConvertToFeatureDataTable read them from each Hashtable row by
                // those names.
                AddNeededProjections(layerConfig, caseFieldName, criteria);

                var entities = (List<object>)criteria.SetResultTransformer(new HashtableResultTransformer()).List();
                // The results are already materialized by List(), so the query is disposed before
                // conversion and rendering.
                query.Dispose();
                featureDataTable = ConvertToFeatureDataTable(entities, layerConfig.GeoField, caseFieldName, needProject);

                var mapLayer = new RenderLayer();
                mapLayer.SetRenderInfo(rendererInfo);
                mapLayer.SetData(featureDataTable);
                mapRender.Layers.Add(mapLayer);
            }
            return mapRender.RenderMap(properties);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void BuildTiles(BuildTilesRequest tilesRequest)
        {
            // Caches are initialized before any tile is rendered for this service.
            var serviceConfig = ServiceConfigs.GetServiceConfig(tilesRequest.ServiceId);
            _serviceTracker.InitializeCaches(serviceConfig.Id);
            var layerConfigs = serviceConfig.LayerConfigs;
            //Notify
            var currentHub = HubHelper.GetCurrentHub(tilesRequest.ConnectionHubId);

            // Counts tiles since the last progress message; it carries across levels and is reset
            // by ResetCurrentHub.
            var count = 0;
            foreach (int level in tilesRequest.Levels)
            {
                currentHub.newMessage(string.Format("Level: {0}", level));
                Tuple<Tuple<int, int>, Tuple<int, int>> tuple = TileMath.GetTileLimit(serviceConfig.FullExtent, level);
                Tuple<int, int> xRange = tuple.Item1;
                Tuple<int, int> yRange = tuple.Item2;
                // Each level first renders one fixed tile at column 0, row 1, level 2, whatever
                // level is being built.
                var root = new Tile(new WmsLayer(string.Format("http://localhost/mapbuilder/{0}/{1}/", AllLayersFolder, serviceConfig.Id)), 0d, 1d, 2);
                _globalTiler.RenderTile(root, layerConfigs, false);

                // Both ranges are inclusive: x 3..5 with y 2..2 renders three tiles.
                for (var j = yRange.Item1; j < yRange.Item2 + 1; j++)
                {
                    for (var i = xRange.Item1; i < xRange.Item2 + 1; i++)
                    {
                        count++;
                        var tile = new Tile(new WmsLayer(string.Format("http://localhost/mapbuilder/{0}/{1}/", AllLayersFolder, serviceConfig.Id)), i, j, level);
                        _globalTiler.RenderTile(tile, layerConfigs, false);
                        // Every 50 tiles the count is sent and reset to zero, so the hub receives
                        // progress in batches.
                        if (count == 50)
                        {
                            count = ResetCurrentHub(tilesRequest.ConnectionHubId, count);
                        }
                    }
                }
                // Sends whatever is left after the level; this is 0 when the level's tiles fill
                // whole batches of 50.
                count = ResetCurrentHub(tilesRequest.ConnectionHubId, count);
                //Notify
                UpdateBuildStatus(tilesRequest, tilesRequest.ConnectionHubId, level);
            }
            currentHub.newMessage("Finish");
        }

        /// <summary>
        /// Sends the count to the hub and returns 0; callers must assign the result back to their
        /// counter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ResetCurrentHub(string tilesConnectionHubId, int count)
        {
            var currentHub = HubHelper.GetCurrentHub(tilesConnectionHubId);
            currentHub.newMessage(count);
            count = 0;
            return count;
        }

        /// <summary>
        /// Reads the level's cache folder through CountTilesCreated and pushes tile count and
        /// storage to the hub.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateBuildStatus(BuildTilesRequest tilesRequest, string tilesConnectionHubId, int i)
        {
            int tileCount;
            double storage;
            CountTilesCreated(tilesRequest.ServiceId, i, out tileCount, out storage);
            var currentHub = HubHelper.GetCurrentHub(tilesConnectionHubId);
            currentHub.UpdateBuildStatus(i, tileCount, storage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<TilesStatus> GetTilesStatus(int serviceId)
        {
            var serviceConfig = ServiceConfigs.GetServiceConfig(serviceId);
            var statuses = new List<TilesStatus>();
            foreach (TileLevel tileLevel in GlobalConstant.TilesLevels)
            {
                // break ends the loop at the first level of 12 or more, so any later entries are
                // skipped regardless of their value.
                if (tileLevel.level >= 12) { break; }

                Tuple<Tuple<int, int>, Tuple<int, int>> tuple = TileMath.GetTileLimit(serviceConfig.FullExtent, tileLevel.level);

                Tuple<int, int> xRange = tuple.Item1;
                Tuple<int, int> yRange = tuple.Item2;

                int tileCount;
                double storage;
                CountTilesCreated(serviceId, tileLevel.level, out tileCount, out storage);
                // TotalTiles is the inclusive grid size: x 3..5 and y 2..4 give 3 * 3 = 9 tiles.
                statuses.Add(new TilesStatus()
                {
                    Level = tileLevel.level,
                    Scale = tileLevel.scale,
                    TotalTiles = (yRange.Item2 - yRange.Item1 + 1) * (xRange.Item2 - xRange.Item1 + 1),
                    TilesCreated = tileCount,
                    Storage = storage
                });
            }
            return statuses;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CountTilesCreated(int serviceId, int level, out int tileCount, out double dirSize)
        {
            // For service 7 at level 5 this is the app path followed by
            // "cache/disk/_alllayers/7/05/", the level padded to two digits.
            var folder = string.Format(@"{0}{1}/{2}/{3}/{4}/", System.Web.HttpRuntime.AppDomainAppPath,
                "cache/disk", AllLayersFolder, serviceId, level.ToString("00"));
            tileCount = 0;
            dirSize = 0;
            // A missing folder leaves both outputs at zero; otherwise every file in all subfolders
            // is counted, whatever its type.
            if (Directory.Exists(folder))
            {
                tileCount = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories).Length;
                dirSize = DirectorySizer.GetDirectorySize(new DirectoryInfo(folder));
            }
        }

        /// <summary>
        /// added neede columns to query
        /// </summary>
        /// <param name="layerConfig"></param>
        /// <param name="caseFieldName"></param>
        /// <param name="criteria"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNeededProjections(LayerConfig layerConfig, string caseFieldName, ICriteria criteria)
        {
            // The geometry column is always projected; the render field only when the renderer
            // names one.
            var properties = new List<string> { layerConfig.GeoField };
            if (!string.IsNullOrEmpty(caseFieldName))
            {
                properties.Add(caseFieldName);
            }
            var projectionList = Projections.ProjectionList();
            foreach (var propertyName in properties)
            {
                projectionList.Add(Projections.Property(propertyName), propertyName);
            }
            criteria.SetProjection(projectionList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal byte[] RenderTileBytes(string provider, string connection, int level, int row, int col)
        {
            var serviceConfig = ServiceConfigs.GetServiceConfig(provider, connection, GlobalConstant.DefaultConfigPath);
            _serviceTracker.InitializeCaches(serviceConfig.Id);
            var layerConfigs = serviceConfig.LayerConfigs;

            // col is passed as the tile's x and row as its y, the reverse of the parameter order.
            var root = new Tile(new WmsLayer(string.Format("http://localhost/mapbuilder/{0}/{1}/", AllLayersFolder, serviceConfig.Id)), col, row, level);
            var imageData = _globalTiler.RenderTile(root, layerConfigs, false);
            return imageData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefactorBBoxPoints(ref double[] bbox, string spatialRef)
        {
            // Reprojection takes two steps: from the request's reference to 4326, then from 4326
            // to 900913.
            var projection = ProjectionHelper.GetCoordinateTransformation(spatialRef, "4326");
            var projection2 = ProjectionHelper.GetCoordinateTransformation("4326", "900913");
            // Indexes 0,1 and 2,3 are treated as the two corner points, each projected as an x,y
            // pair.
            ProjectionHelper.Project(ref bbox[0], ref bbox[1], projection, true);
            ProjectionHelper.Project(ref bbox[2], ref bbox[3], projection, true);
            ProjectionHelper.Project(ref bbox[0], ref bbox[1], projection2, false);
            ProjectionHelper.Project(ref bbox[2], ref bbox[3], projection2, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FeatureDataTable ConvertToFeatureDataTable(List<object> entities, string geoField, string caseFieldName, bool needProjection)
        {
            var featureDataTable = new FeatureDataTable();
            // Each row is expected to be a Hashtable keyed by the projection aliases set in
            // AddNeededProjections.
            foreach (Hashtable entity in entities)
            {
                var featureDataRow = featureDataTable.NewFeatureDataRow();
                featureDataRow.SetGeometry((Geometry)entity[geoField]);
                // Render value is cleared first so rows keep null when the layer has no render
                // field.
                featureDataRow.SetRenderValue(null);
                if (!string.IsNullOrEmpty(caseFieldName))
                {
                    featureDataRow.SetRenderValue(entity[caseFieldName]);
                }
                featureDataTable.AddRow(featureDataRow);

            }
            return featureDataTable;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public TileExportService()
        {
            // These helpers are created once per service instance and shared by all its export and
            // tile calls.
            _globalTiler = new TileRenderer();
            _rendererHelper = new RendererHelper();
            _serviceTracker = new ServiceTracker();
        }
    }
}
