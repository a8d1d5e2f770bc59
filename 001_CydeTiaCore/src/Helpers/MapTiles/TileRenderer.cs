/*
 * Serves 256x256 PNG map tiles, reading them from a disk cache under the application's Data/tiles
 * folder unless a refresh is forced, and otherwise rendering and storing them. Rendering draws
 * each configured layer in list order onto one bitmap, so later layers paint over earlier ones.
 * For each layer it builds the tile envelope in the wkid_102100 reference, converts it to the
 * server's reference when they differ, queries features inside it through NHibernate, then
 * reprojects and draws each feature. Two helpers delete cached tiles for one layer or for the
 * whole cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using CydeTia.Configs;
using CydeTia.Models;
using GeoCache.Caches.Disk;
using GeoCache.Core;
using NetTopologySuite.Geometries;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NHibernate.Transform;
using OSGeo.OSR;

namespace CydeTia.Helpers.MapTiles
{
    public class TileRenderer
    {
        private readonly object _lockSkipAdding = new object();
        private readonly DirectoryHelper _dh = new DirectoryHelper();
        private readonly RendererHelper _rh = new RendererHelper();

        public ICache Cache { get; set; }

        public TileRenderer()
        {
            this.Cache = new DiskCache
            {
                BaseDir = System.Web.HttpRuntime.AppDomainAppPath + @"\" + "Data/tiles/"
            };
        }

        /// <summary>
        /// Cached bytes are returned unless force is set; a miss or a forced call renders, stores
        /// and returns what Cache.Set gives back. A render that yields null throws, so callers
        /// never receive null.
        /// </summary>
        public async Task<byte[]> RenderTileAsync(ITile tile, List<LayerConfig> layerConfigs, bool force)
        {
            byte[] tileImage = null;

            if (!force)
                tileImage = Cache.Get(tile);

            if (tileImage == null)
            {
                tileImage = await __renderTileInfAsync(tile, layerConfigs);
                if (tileImage != null)
                    tileImage = Cache.Set(tile, tileImage);
                else
                    throw new InvalidDataException("不能生成数据");
            }

            return tileImage;
        }

        private async Task<byte[]> __renderTileInfAsync(ITile tile, List<LayerConfig> layerConfigs)
        {
            // Alpha channel keeps pixels that no layer paints transparent in the PNG.
            using (var tileImage = new Bitmap(256, 256, PixelFormat.Format32bppArgb))
            {
                foreach (var layerConfig in layerConfigs)
                    await __renderLayerAsync(tile, tileImage, layerConfig);

                using (var ms = new MemoryStream())
                {
                    tileImage.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        private async Task __renderLayerAsync(ITile tile, Bitmap tileImage, LayerConfig layerConfig)
        {
            var ri = _rh.GetRenderInfo(layerConfig);

            var offset = 0;

            // Point layers pad the envelope by half the default symbol width plus one pixel, so a
            // 16-pixel icon gives an offset of 9; symbols centred just outside the tile are still
            // queried and their visible part drawn.
            if (layerConfig.GeometryType == "点")
            {
                var pointImg = ((IPointSymbol)ri.DefaultSymbolInfo).GetImage();
                offset = pointImg.Width / 2 + 1;
            }

            var serverConfig = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, false);
            var session = serverConfig.SessionFactory().OpenSession();
            var criteria = DataAccess.SessionManager.CreateFilteredCriteria(layerConfig, session);

            var left = 0;
            var top = 0;
            // left and top receive the tile's pixel origin, which DrawGeometry uses to place
            // coordinates inside the bitmap.
            var env = CoordinateProjection.GetTileEnvelope((int)tile.X, (int)tile.Y, tile.Z, ref left, ref top, offset);
            // The spatial filter must use the server's reference, so the envelope is transformed
            // only when that reference differs.
            if (serverConfig.SpatialReference != GlobalConstant.wkid_102100)
            {
                var trans = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[GlobalConstant.wkid_102100],
                            Singleton.Lookup[serverConfig.SpatialReference]);
                SpatialReferenceHelper.TransformEnvelope(ref env, trans, true);
            }

            criteria.Add(SpatialRestrictions.Filter(layerConfig.GeoField, env, serverConfig.SpatialReference));
            SetLayerProjection(layerConfig, ri.GetRenderFieldName(), criteria);

            // The session is closed right after listing because drawing needs only the in-memory
            // rows.
            var list = (List<object>)await criteria.SetResultTransformer(new HashtableResultTransformer())
                .ListAsync();
            session.Close();
            session.Dispose();

            CoordinateTransformation transName = null;
            var transName_exist = false;
            // transName maps features from the server's reference to EPSG:3857 for drawing; it
            // stays null when the server already uses wkid_102100.
            if (serverConfig.SpatialReference != GlobalConstant.wkid_102100)
            {
                transName = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[serverConfig.SpatialReference],
                            "EPSG:3857");
            }

            foreach (Hashtable obj in list)
            {

                object data = null;
                var otherField = ri.GetRenderFieldName();
                if (!string.IsNullOrEmpty(otherField))
                {
                    data = obj[otherField];
                }

                // The geometry is read by GeoField, matching the alias set in SetLayerProjection.
                var g = (NetTopologySuite.Geometries.Geometry)((Hashtable)obj)[layerConfig.GeoField];
                DrawGeometry(tile.Z, left, top, tileImage, g, GlobalConstant.wkid_102100, data,
                    ri, transName, transName_exist);
            }
        }

        /// <summary>
        /// Only the geometry field and, if present, the render field are selected, each aliased by
        /// its own name so HashtableResultTransformer keys each row by those names.
        /// </summary>
        private void SetLayerProjection(LayerConfig layerConfig, string riGetRenderFieldName, ICriteria dynamicLayer)
        {
            var fields = new List<string> { layerConfig.GeoField };
            if (!String.IsNullOrEmpty(riGetRenderFieldName))
                fields.Add(riGetRenderFieldName);

            var f = Projections.ProjectionList();
            foreach (var field in fields)
            {
                f.Add(Projections.Property(field), field);
            }
            dynamicLayer.SetProjection(f);
        }


        private void DrawGeometry(int z, int left, int top, Bitmap tileImage, NetTopologySuite.Geometries.Geometry g,
                int spatialReference, object data, RenderInfo ri, CoordinateTransformation trans, bool trans_exist)
        {
            // Symbol is chosen from the render field value, which is null for layers without one.
            SymbolInfo symbolInfo = ri.GetSymbolInfo(data);
            var graphics = Graphics.FromImage(tileImage);

            GeometryModel.GeometryTransformer srh = GeometryCore.Mapping.GeometryTypeMapper.GetHandlerForGeometry(g);
            g = srh.ReprojectGeometry(g, spatialReference, trans, trans_exist);

            try
            {
                srh.DrawGeometry(symbolInfo, z, left, top, g, ref graphics);
            }
            finally
            {
                graphics.Dispose();
            }
        }

        /// <summary>
        /// Both deletion helpers assume Cache is a DiskCache, as the constructor sets; another
        /// ICache assigned later makes the cast throw.
        /// </summary>
        internal void DeleteTileDirectory(string layerName)
        {
            var cachePath = System.IO.Path.Combine(((DiskCache)Cache).BaseDir, layerName);
            if (Directory.Exists(cachePath))
            {
                _dh.DeleteDirectory(cachePath);
            }
        }

        public void ClearAllCache()
        {
            var cachePath = ((DiskCache)Cache).BaseDir;
            if (Directory.Exists(cachePath))
            {
                _dh.DeleteDirectory(cachePath);
            }
        }
    }
}
