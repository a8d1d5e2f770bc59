/*
 * Renders a map image for a bounding box by querying each configured layer's database for features
 * in that box and stacking them as map layers. RenderAsync drives the flow: PrepareRenderContext
 * sizes the renderer and parses the bbox. Then, per layer, the envelope is reprojected to the
 * layer's spatial reference when needed, and AddProjections limits the query to the geometry and
 * render field. ToFeatureDataTable turns the returned hashtables into rows. Each layer gets its
 * own SessionManager, disposed after its query, and the image is drawn only after all layers are
 * added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CydeTia.ExportMaps.Runtime;
using CydeTia.Helpers;
using DataAccess;
using GeometryCore;
using MapContext;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NHibernate.Transform;

namespace CydeTia.Services
{
    public class ImageService
    {
        /// <summary>
        /// Created once per service instance and reused for every layer's renderer lookup.
        /// </summary>
        private readonly RendererHelper rendererHelper;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageService()
        {
            rendererHelper = new RendererHelper();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Swap(ref double a, ref double b)
        {
            double c = a;
            a = b;
            b = c;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal async Task<Image> RenderAsync(List<Configs.LayerConfig> layerConfigs, System.Collections.Specialized.StringDictionary parameters, int width, int height, string bbox, int bboxSrid)
        {
            // dData is parsed here, before the swap below, so the render context values are
            // computed from the bbox order as given.
            this.PrepareRenderContext(width, height, bbox, bboxSrid, out var map, out var dData);

            // For srid 4326 the first and second values trade places, and so do the third and
            // fourth, so "10,20,30,40" becomes 20,10,40,30. The envelope is then built with x from
            // positions 0 and 2 and y from positions 1 and 3.
            if (bboxSrid == 4326)
            {
                Swap(ref dData[0], ref dData[1]);
                Swap(ref dData[2], ref dData[3]);
            }

            foreach (var layer in layerConfigs)
            {
                var renderer = rendererHelper.GetRenderInfo(layer);
                var renderField = renderer.GetRenderFieldName();
                var dbHelper = new SessionManager();
                var session = dbHelper.OpenSessionForLayer(layer);
                var newCriteria = dbHelper.CreateLayerCriteria(layer, session);
                var rect = new NetTopologySuite.Geometries.Envelope(dData[0], dData[2], dData[1], dData[3]);

                var dbConfig = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, true);
                // The envelope is rebuilt for each layer and reprojected only when the request
                // srid differs from the layer's service srid. Both srids must be keys in
                // Singleton.Lookup.
                if (bboxSrid != dbConfig.SpatialReference)
                {
                    ///创建坐标转换器
                    var trans = SpatialReferenceHelper.BuildTrans(
                            Models.Singleton.Lookup[bboxSrid],
                            Models.Singleton.Lookup[dbConfig.SpatialReference]);
                    var is4326 = false;
                    if (dbConfig.SpatialReference == 4326)
                    {
                        is4326 = true;
                    }
                    SpatialReferenceHelper.TransformEnvelope(ref rect, trans, is4326);
                }

                newCriteria.Add(SpatialRestrictions.Filter(layer.GeoField, rect, dbConfig.SpatialReference));
                this.AddProjections(layer, renderField, newCriteria);

                // The Hashtable transformer yields one dictionary per row, keyed by the projection
                // aliases that ToFeatureDataTable reads.
                var datas = (List<object>)(await newCriteria
                          .SetResultTransformer(new HashtableResultTransformer()).ListAsync());

                //// 释放资源
                dbHelper.Dispose();

                var fData = this.ToFeatureDataTable(datas, layer.GeoField, renderField);

                var la = new MapLayer();
                la.SetRenderInfo(renderer);
                la.SetFeatureTable(fData);
                la.SpatialReference = dbConfig.SpatialReference;
                map.Layers.Add(la);
            }

            return map.RenderImage(parameters);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void PrepareRenderContext(int width, int height, string bbox, int bboxSrid, out MapRenderer mapA, out double[] dData)
        {
            mapA = new MapRenderer();
            mapA.GetRenderContext().Window.Width = width;
            mapA.GetRenderContext().Window.Height = height;
            dData = bbox.Split(',').Select(o => double.Parse(o.Trim())).ToArray();
            // With bbox "0,0,200,100", width 400 and height 200, the scale factor is 200/200 = 1,
            // the pixel size is 100/400 = 0.25, the zoom is 200/1 = 200 and the rotation is 0/0.25
            // = 0. A bbox with fewer than four values throws on indexing.
            mapA.SetScaleFactor((dData[2] - dData[0]) / (height * 1d));
            mapA.SetPixelSize((dData[3] - dData[1]) / (width * 1d));
            mapA.SetZoom(dData[2] / mapA.GetScaleFactor());
            mapA.SetRotation(dData[1] / mapA.GetPixelSize());
            mapA.Brightness = bboxSrid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddProjections(Configs.LayerConfig layer, string fName, NHibernate.ICriteria newCriteria){
            var names = new List<string>();
            names.Add(layer.GeoField);
            // Each property is aliased by its own name, so the row hashtables use the config field
            // names as keys. An empty render field leaves only the geometry.
            if(!string.IsNullOrEmpty(fName)){
                names.Add(fName);
            }
            var projList = NHibernate.Criterion.Projections.ProjectionList();
            foreach (var n in names)
            {
                projList.Add(Projections.Property(n), n);
            }
            newCriteria.SetProjection(projList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private FeatureDataTable ToFeatureDataTable(List<object> datas, string geoF, string rF)
        {
            var fDataTable = new FeatureDataTable();
            foreach (Hashtable data in datas)
            {
                var row = fDataTable.NewFeatureDataRow();
                row.SetGeometry((NetTopologySuite.Geometries.Geometry)data[geoF]);
                // The render value is cleared first and set only when a render field is named. A
                // missing key gives null, and a non-geometry value in the geometry field makes the
                // cast above throw.
                row.SetRenderValue(null);
                if (!string.IsNullOrEmpty(rF))
                {
                    row.SetRenderValue(data[rF]);
                }
                fDataTable.AddRow(row);
            }
            return fDataTable;
        }
    }
}
