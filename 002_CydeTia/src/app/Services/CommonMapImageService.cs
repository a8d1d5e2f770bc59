/*
 * Renders one map image for a comma-separated bounding box from a list of layer configurations.
 * InitializeRenderContext parses the box and sets up a MapRenderer with the window size and scale
 * values. RenderMapImage then transforms the extent in place when bboxSr is 4326. For each layer
 * it runs a spatially filtered NHibernate query that fetches only the geometry and render columns,
 * and turns the rows into a FeatureDataTable. Each table becomes a Layer2 with the layer's render
 * info, and the renderer draws all layers in one RenderImage call at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using CydeTia.Configs;
using CydeTia.ExportMaps.Runtime;
using CydeTia.Helpers;
using CydeTia.Models;
using DataSessions;
using Localization;
using MapContextLayers;
using MapRendering;
using NetTopologySuite.Geometries;
using Envelope = NetTopologySuite.Geometries.Envelope;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;

namespace CydeTia.Services
{
    public class CommonMapImageService
    {
        private RendererHelper _renderer;
        public  CommonMapImageService()
        {
                this._renderer = new RendererHelper();
        }

        /// <summary>
        /// Swaps the values inside each pair before transforming, so [a,b,c,d] becomes [b,a,d,c].
        /// Each pair is then passed to TransformPoint as one point, and both corners change in
        /// place in the caller's array.
        /// </summary>
        private void TransformExtent(ref double[] extent, string sourceSrs)
        {
            Swap(ref extent[0], ref extent[1]);
            Swap(ref extent[2], ref extent[3]);
            OSGeo.OSR.CoordinateTransformation transformation = CoordinateTransformFactory.CreateTransform(sourceSrs, StringResources.GetString2(6338));
            CoordinateTransformFactory.TransformPoint(ref extent[0], ref extent[1], transformation, false);
            CoordinateTransformFactory.TransformPoint(ref extent[2], ref extent[3], transformation, false);
        }

        private void Swap(ref double first, ref double second)
        {
            double temp = first;
            first = second;
            second = temp;
        }

        /// <summary>
        /// The same parsed extent array drives both the render settings and the spatial filter for
        /// every layer, so the optional transform at the start affects all queries.
        /// </summary>
        internal Image RenderMapImage(List<LayerConfig> layers, StringDictionary bboxSrOverride, int imageWidth, int imageHeight, string bbox, int bboxSr)
        {
            MapRenderer mapImage;
            double[] dataExtentNorthWest;

            InitializeRenderContext(imageWidth, imageHeight, bbox, bboxSr, out mapImage, out dataExtentNorthWest);
            if (bboxSr == 4326)
            {
                TransformExtent(ref dataExtentNorthWest, StringResources.GetString2(7210));
            }
                       
            foreach (var layer in layers)
            {
                RenderInfo ri = this._renderer.GetRenderInfo(layer);
                string renderField = ri.GetRenderFieldName();
                FeatureDataTable fdTable = null;

                // Each layer gets its own SessionProvider, which is disposed right after its rows
                // are listed, so no session stays open across layers.
                SessionProvider sessionProvider = new SessionProvider();
                ISession session = sessionProvider.OpenCatalogSession(layer);
                ICriteria criteria = sessionProvider.CreateLayerCriteria(layer, session);
                // The envelope takes x from indices 0 and 2 and y from indices 1 and 3 of the
                // parsed bbox.
                criteria.Add(SpatialRestrictions.Filter(layer.GeoField, new Envelope(dataExtentNorthWest[0], dataExtentNorthWest[2], dataExtentNorthWest[1], dataExtentNorthWest[3]), 102100));

                ProjectionListMethods(layer, renderField, criteria);

                // HashtableResultTransformer yields each row as a Hashtable keyed by projection
                // alias, which is why ToFeatureTable casts every row to Hashtable.
                var l = (List<object>)criteria.SetResultTransformer(new HashtableResultTransformer()).List();
                sessionProvider.Dispose();

                fdTable = ToFeatureTable(l, layer.GeoField, renderField);

                Layer2 featureLayer = new Layer2();
                featureLayer.SetRenderInfo(ri);
                featureLayer.SetFeatureTable(fdTable);

                mapImage.Layers.Add(featureLayer);
            }
            return mapImage.RenderImage(bboxSrOverride);
        }

        internal void InitializeRenderContext(int imageWidth, int imageHeight, string bbox, int bboxSr, out MapRenderer mapImage, out double[] dataExtentNorthWest)
        {
            mapImage = new MapRenderer();
            mapImage.GetSettings().Window.Width = imageWidth;
            mapImage.GetSettings().Window.Height = imageHeight;
            // The bbox must hold at least four comma-separated numbers: double.Parse throws on any
            // non-numeric item, and fewer than four values fail with an index error in the lines
            // below.
            dataExtentNorthWest = bbox.Split(',').Select(o => double.Parse(o.Trim())).ToArray();

            // Example: bbox "0,0,1000,500" with width 500 and height 250 gives scale factor
            // 1000/250 = 4 and denominator 500/500 = 1. Screen distance is then 1000/4 = 250, and
            // resolution is 0/1 = 0.
            mapImage.SetScaleFactor((dataExtentNorthWest[2] - dataExtentNorthWest[0]) / (imageHeight * 1.0));
            mapImage.SetScaleDenominator((dataExtentNorthWest[3] - dataExtentNorthWest[1]) / (imageWidth * 1.0));

            mapImage.SetScreenDistance(dataExtentNorthWest[2] / mapImage.GetScaleFactor());
            mapImage.SetResolution(dataExtentNorthWest[1] / mapImage.GetScaleDenominator());
            mapImage.precision = bboxSr;
        }

        /// <summary>
        /// Each projection is aliased with its own property name, so the Hashtable keys match
        /// geoField and renderField when ToFeatureTable reads them.
        /// </summary>
        private void ProjectionListMethods(LayerConfig layer, string renderField, ICriteria criteria)
        {
            List<string> projectList = new List<string> { layer.GeoField };
            if (!string.IsNullOrEmpty(renderField))
                projectList.Add(renderField);

            ProjectionList projectionList = Projections.ProjectionList();
            foreach (string f in projectList)
            {
                projectionList.Add(Projections.Property(f), f);
            }

            criteria.SetProjection(projectionList);
        }

        private FeatureDataTable ToFeatureTable(List<object> rows, string geoField, string renderField)
        {
            FeatureDataTable fDataTable = new FeatureDataTable();

            foreach (Hashtable row in rows)
            {
                var newRow = fDataTable.NewFeatureDataRow();
                newRow.SetGeometry((NetTopologySuite.Geometries.Geometry)row[geoField]);

                // The render value is reset to null first, so layers without a render field still
                // get rows with an explicit null value.
                newRow.SetRenderValue(null);
                if (!string.IsNullOrEmpty(renderField))
                    newRow.SetRenderValue(row[renderField]);

                fDataTable.AddRow(newRow);
            }

            return fDataTable;
        }
    }
}
