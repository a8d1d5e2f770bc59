/*
 * Serves 256×256 PNG map tiles from a disk cache, or renders them from database layers when the
 * cache has nothing or a refresh is forced. GetTileBytesAsync reads the cache first. RenderLayers
 * then draws every layer config, in list order, onto one shared bitmap, so later layers paint over
 * earlier ones. For each layer, RenderLayer queries the features inside the tile envelope,
 * fetching only the geometry and an optional render field, and draws them one at a time.
 * ClearLayerCache and ClearCache delete directories under the cache base directory.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using CydeTia.Configs;
using NHibernate;
using NHibernate.Spatial.Criterion;
using GeoCache.Core;
using GeoCache.Caches.Disk;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using GraphicsImplementation;
using NetTopologySuite.Geometries;
using NHibernate.Criterion;
using CydeTia.Models;
using CydeTia.Helpers;
using GeometryConversion;
using ServiceLayerManagement;
using DataSessions;

namespace TileRendering
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    class TileCacheRenderer
    {
        private readonly object lockObject;

        private ICache _cache;
        /// <summary>
        /// ClearLayerCache and ClearCache cast this value to DiskCache, so they need a DiskCache to
        /// be assigned here.
        /// </summary>
        public ICache Cache
        {
            get
            {
                return _cache;
            }
            set
            {
                _cache = value;
            }
        }

        private DirectoryHelper _directoryHelper;
        

        private RendererHelper mRendererHelper;

        public TileCacheRenderer()
        {
            lockObject = new object();
            _directoryHelper = new DirectoryHelper();
            mRendererHelper = new RendererHelper();
           
            // The cache lives in a "cache\" folder under the web application's physical root
            // directory.
            var appDir = System.Web.HttpRuntime.AppDomainAppPath;
            _cache = new DiskCache();
            ((DiskCache)_cache).BaseDir = string.Format("{0}cache\\", appDir);
        }

        /// <summary>
        /// When force is true, the cache read is skipped, but the new image is still written to the
        /// cache. The value returned is whatever Cache.Set returns. A null render result raises
        /// InvalidDataException instead of returning null.
        /// </summary>
        public async Task<byte[]> GetTileBytesAsync(ITile tile, List<LayerConfig> layerConfigs, bool force)
        {
            byte[] buffer = null;

            
            if (!force)
            {
                buffer = Cache.Get(tile);
            }
            
            if (buffer == null)
            {
                buffer = await RenderLayers(tile, layerConfigs);

                if (buffer != null)
                {
                    buffer = Cache.Set(tile, buffer);
                }
                else
                {
                    throw new InvalidDataException("El servidor no pudo crear una imágen válida");
                }
            }

            return buffer;
        }

        private async Task<byte[]> RenderLayers(ITile tile, List<LayerConfig> layerConfigs)
        {
            // The bitmap starts with every pixel transparent, so areas that no layer draws stay
            // transparent in the PNG.
            var tileImage = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            

            foreach (var layerConfig in layerConfigs)
            {
                await RenderLayer(tile, tileImage, layerConfig);
            }

            var stream = new MemoryStream();
            tileImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            return stream.ToArray();
        }

        private async Task RenderLayer(ITile tile, Bitmap tileImage, LayerConfig layerConfig)
        {
            var renderInfo = mRendererHelper.GetRenderInfo(layerConfig);

            // Only point layers get padding: half the default symbol image's width plus one. A
            // 16-pixel-wide image gives 16 / 2 + 1 = 9. The padding is passed to GetTileEnvelope.
            var padding = 0;
            if (layerConfig.GeometryType == "esriGeometryPoint")
            {
                padding = ((IPointSymbol)renderInfo.DefaultSymbolInfo).GetImage().Width / 2 + 1;
            }
           

            // Each layer opens its own session from its service, and it is closed once the results
            // are listed.
            var session = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId).SessionFactory().OpenSession();

            var criteria = SessionProvider.CreateStaticLayerCriteria(layerConfig, session);

            int nwX = 0;
            int nwY = 0;

            // Besides the envelope, GetTileEnvelope fills nwX and nwY through ref. DrawItem
            // receives these as its drawing offsets.
            var envelope =
                        CoordinateProjection.GetTileEnvelope(
                                (int)tile.X, (int)tile.Y, tile.Z,
                                ref nwX, ref nwY, padding);
            
            //Filtro espacial

            criteria.Add(SpatialRestrictions.Filter(layerConfig.GeoField, envelope, 102100));

            

            AddProjections(layerConfig, renderInfo.GetRenderFieldName(), criteria);

            // Each row becomes a Hashtable keyed by the aliases set in AddProjections. The list is
            // fully loaded here, so closing the session afterwards does not affect drawing.
            var items = criteria.SetResultTransformer(new HashtableResultTransformer()).List<Hashtable>();

            

            session.Close();
            session.Dispose();

            foreach (var itemHash in items)
            {
                object itemValue = null;
                // If the layer has no render field, itemValue stays null and GetSymbolInfo
                // receives null.
                var renderFieldName = renderInfo.GetRenderFieldName();
                if (!string.IsNullOrEmpty(renderFieldName))
                {
                    itemValue = itemHash[renderFieldName];
                }

                Geometry geometry = (Geometry)itemHash[layerConfig.GeoField];
                // Each draw runs on a separate task but is awaited before the next one starts, so
                // only one draw touches the shared bitmap at a time.
                await Task.Factory.StartNew(() => DrawItem(
                    (int)tile.Z, nwX, nwY, tileImage, geometry, itemValue, renderInfo));

            }

           
        }

        /// <summary>
        /// Each projection's alias equals its property name, so the result hashtables can be
        /// indexed by GeoField and the render field name.
        /// </summary>
        private void AddProjections(LayerConfig layerConfig, string renderField, ICriteria criteria)
        {
            var fields = new List<string>{layerConfig.GeoField};
            if (!string.IsNullOrEmpty(renderField))
            {
                fields.Add(renderField);
            }

            var projections = Projections.ProjectionList();
            foreach (var field in fields)
            {
                projections.Add(Projections.Property(field), field);
            }
            criteria.SetProjection(projections);
        }

        private void DrawItem(
            int zoom, 
            int nwX, 
            int nwY, 
            Bitmap image, 
            Geometry geom, 
            object itemValue, 
            RenderInfo renderInfo)
        {
            var symbolInfo = renderInfo.GetSymbolInfo(itemValue);
            // A new Graphics object is created for each item and disposed once that item is drawn.
            using (var gdi = Graphics.FromImage(image))
            {
                IGraphics graphic = new GDIGraphics(gdi);
                GeometryTypeHelper.GetConverterForNtsGeometry(geom).Draw(symbolInfo, zoom, nwX, nwY, geom, ref graphic);
            }
        }

        /// <summary>
        /// Deletes the subdirectory named layerShortName under the cache base directory. Nothing
        /// happens if that subdirectory does not exist.
        /// </summary>
        internal void ClearLayerCache(string layerShortName)
        {
            var pathToDelete = Path.Combine(((DiskCache)_cache).BaseDir, layerShortName);
            if (Directory.Exists(pathToDelete))
            {
                _directoryHelper.DeleteDirectory(pathToDelete);
            }
            
        }

        /// <summary>
        /// Deletes the whole cache base directory, covering every layer at once.
        /// </summary>
        internal void ClearCache()
        {
            var pathToDelete = ((DiskCache)_cache).BaseDir;
            if (Directory.Exists(pathToDelete))
            {
                _directoryHelper.DeleteDirectory(pathToDelete);
            }

        }
    }
}
