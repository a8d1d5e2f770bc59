/*
 * Renders 256-pixel PNG map tiles from database geometries and caches them. RenderTile returns the
 * cached bytes unless a refresh is asked for. Otherwise RenderLayers draws each layer onto one
 * bitmap in list order. Each layer queries, through NHibernate, the features that fall in the
 * tile's envelope, fetching only the geometry and the render field. Each row is then drawn with a
 * symbol chosen from the layer's render info. The default cache is a DiskCache under the
 * application path. The clearing methods cast the cache back to DiskCache to find that directory.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using GeoCache.Caches.Disk;
using GeoCache.Core;
using MnYpd12ZbvxL0Fr5GOc;
using NetTopologySuite.Geometries;
using Envelope = NetTopologySuite.Geometries.Envelope;
using NHibernate;
using cbpxAfPIU5dET8Pwj8i;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using KcPBMH6VEZblSu7aZW;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NHibernate.Transform;
using uhT0Dk2u1y2RHUvGgJW;
using System.Web.Caching;

namespace TileRendering
{
    class TileRenderer
    {
        readonly object syncRoot = new object();
        private GeoCache.Core.ICache cache;
        private DirectoryCleaner directoryCleaner;
        private CydeTia.Helpers.RendererHelper rendererHelper;
        public TileRenderer()
        {
            directoryCleaner = new DirectoryCleaner();
            rendererHelper = new CydeTia.Helpers.RendererHelper();
            cache = new DiskCache();
            // The cache root is built by filling the resource format string with the application
            // path and the tile directory name.
            string baseDirectory = HttpRuntime.AppDomainAppPath;
            ((DiskCache)cache).BaseDir = String.Format(Resources.DiskCacheDir, baseDirectory, Resources.TileDir);
        }

        public GeoCache.Core.ICache Cache()
        {
            return this.cache;
        }

        /// <summary>
        /// Replacing the cache with a type other than DiskCache makes ClearTileFolder and
        /// ClearAllTiles throw InvalidCastException.
        /// </summary>
        public void SetCache(GeoCache.Core.ICache value)
        {
            this.cache = value;
        }

        /// <summary>
        /// With refresh true the cache lookup is skipped, and the freshly rendered tile overwrites
        /// the cached entry. The bytes returned are whatever Cache().Set returns, not necessarily
        /// the rendered array.
        /// </summary>
        public virtual byte[] RenderTile(GeoCache.Core.ITile tile, List<CydeTia.Configs.LayerConfig> layers, bool refresh)
        {
            // check if the tile is existed in cache and not to refresh
            byte[] bytes = null;
            if (!refresh)
            {
                bytes = Cache().Get(tile);
            }

            // and then retrieve the data from database
            if (bytes == null)
            {
                bytes = RenderLayers(tile, layers);
                // store the data in cache
                if (bytes != null)
                {
                    bytes = Cache().Set(tile, bytes);
                }
                else
                {
                    throw new InvalidDataException(Resources.NoData);
                }
            }

            return bytes;
        }

        private byte[] RenderLayers(ITile tile, List<CydeTia.Configs.LayerConfig> layers)
        {
            // Later layers paint over earlier ones. An empty layer list still yields a 256x256 PNG
            // that stays fully transparent.
            var bitmap = new Bitmap(256, 256);
            foreach (var layer in layers)
            {
                RenderLayer(tile, bitmap, layer);
            }
            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            return stream.ToArray(); ;
        }

        private void RenderLayer(GeoCache.Core.ITile tile,
            System.Drawing.Bitmap bitmap, CydeTia.Configs.LayerConfig layer)
        {

            CydeTia.Models.RenderInfo renderInfo = null;
            int buffer = 0;
            renderInfo = this.rendererHelper.GetRenderInfo(layer);
            // For point layers the buffer is half the default symbol image's width plus one, so a
            // 20-pixel image gives 11. The default symbol must be an ImageSymbolInfo or the cast
            // throws.
            if (layer.GeometryType == "esriGeometryPoint")
            {
                CydeTia.Models.ImageSymbolInfo imageSymbolInfo = (CydeTia.Models.ImageSymbolInfo)renderInfo.DefaultSymbolInfo;
                buffer = imageSymbolInfo.Image.Width / 2 + 1;
            }

            int offsetX = 0;
            int offsetY = 0;
            SpatialQueryBuilder queryBuilder = new SpatialQueryBuilder();
            ISession session = queryBuilder.OpenSession(layer);
            ICriteria criteria = queryBuilder.CreateCriteria(layer, session);
            // GetEnvelope sets offsetX and offsetY by reference. The same offsets are passed to
            // every DrawGeometry call, so drawing is aligned with the queried area.
            Envelope envelope = TileEnvelopeCalculator.GetEnvelope((int)tile.X, (int)tile.Y, tile.Z, ref offsetX, ref offsetY, buffer);
            // Keeps only rows whose GeoField passes the spatial filter against the envelope, in
            // SRID 102100.
            criteria.Add(SpatialRestrictions.Filter(layer.GeoField, envelope, 102100));
            // http://stackoverflow.com/questions/1460131/nhibernate-resulttransformer-to-a-non-entity-class
            AddProjections(layer, renderInfo.GetRenderFieldName(), criteria);

            // Each row comes back as a Hashtable keyed by projection alias. AddProjections sets
            // each alias to the field name, so the rows can be indexed by GeoField and by the
            // render field name.
            var rows = criteria.SetResultTransformer(new HashtableResultTransformer()).List();

            // List() has already loaded every row, so the geometries can still be read after the
            // query builder is disposed.
            queryBuilder.Dispose();



            foreach (System.Collections.Hashtable row in rows)
            {
                object renderValue = null;
                string renderFieldName = renderInfo.GetRenderFieldName();
                // When the render info names no field, renderValue stays null and GetSymbolInfo
                // receives null.
                if (!string.IsNullOrEmpty(renderFieldName))
                {
                    renderValue = row[renderFieldName];
                }

                NetTopologySuite.Geometries.Geometry geometry = (NetTopologySuite.Geometries.Geometry)row[layer.GeoField];
                DrawGeometry(tile.Z, offsetX, offsetY, bitmap, geometry, renderValue, renderInfo);
            }
        }
        /// <summary>
        /// Projects only the geometry field and, if given, the render field, each aliased with its
        /// own name.
        /// </summary>
        private void AddProjections(CydeTia.Configs.LayerConfig layer, string renderFieldName, ICriteria criteria)
        {

            List<string> fieldNames = new List<string>()
            {
                layer.GeoField
            };

            if (!string.IsNullOrEmpty(renderFieldName))
            {
                fieldNames.Add(renderFieldName);
            }

            var projectionList = Projections.ProjectionList();

            foreach (string fieldName in fieldNames)
            {
                projectionList.Add(Projections.Property(fieldName), fieldName);
            }

            criteria.SetProjection(new IProjection[] { projectionList });
        }

        private void DrawGeometry(int zoom, int offsetX, int offsetY,
            System.Drawing.Bitmap bitmap, NetTopologySuite.Geometries.Geometry geometry,
            object renderValue, CydeTia.Models.RenderInfo renderInfo)
        {


            CydeTia.Models.SymbolInfo symbolInfo = renderInfo.GetSymbolInfo(renderValue);

            // A new Graphics is created for each geometry and is disposed in the finally block
            // even if drawing throws.
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            try
            {
                cbpxAfPIU5dET8Pwj8i.GeometryDrawer drawer = GeometryDrawer.Create(geometry);
                drawer.Draw(symbolInfo, zoom, offsetX, offsetY, geometry, ref graphics);
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
        }

        internal void ClearTileFolder(string folder)
        {
            // folder is taken relative to the cache root. A folder that does not exist is skipped
            // without error.
            string path = System.IO.Path.Combine(((DiskCache)this.cache).BaseDir, folder);
            if (System.IO.Directory.Exists(path))
            {
                this.directoryCleaner.Clean(path);
            }
        }

        internal void ClearAllTiles()
        {
            // Cleans the whole cache root with the same DirectoryCleaner used for single folders.
            string path = ((DiskCache)this.cache).BaseDir;
            if (System.IO.Directory.Exists(path))
            {
                this.directoryCleaner.Clean(path);
            }
        }
    }
}
