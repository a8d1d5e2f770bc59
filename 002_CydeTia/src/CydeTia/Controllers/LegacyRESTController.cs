/*
 * Answers an identify request by turning the request geometry into a search envelope padded by a
 * pixel tolerance converted to map units. It then picks which configured layers to query from the
 * request's layers string. Each chosen layer is queried through its own session with a spatial
 * filter on its geometry field and the service's record cap. Every returned row becomes a result
 * in one shared response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using App.Geometry;
using App.Identify;
using CydeTia.Configs;
using CydeTia.Models;
using NHibernate.Spatial.Criterion;
using DataSessions;

namespace SpatialIdentify
{
    internal class IdentifyService
    {
        internal IdentifyResponse Identify(IdentifyParameters request, ServiceConfig config)
        {
            // find a layer
            List<LayerConfig> layerConfigs = config.LayerConfigs;

            // get the search extent
            NetTopologySuite.Geometries.Envelope searchExtent = GetEnvelopeFromIdentifyRequest(request);

            // find layers to iterate through
            List<LayerConfig> filteredLayerConfigs = GetFilteredLayerConfigs(request.layers, layerConfigs);

            return GetIdenifyResultsFromLayers(request, searchExtent, filteredLayerConfigs, config);
        }

        /// <summary>
        /// Resolution is image width in pixels divided by map extent width, which turns the pixel
        /// tolerance into map units. For example, imageDisplay 800,600,96, mapExtent 0,0,400,300
        /// and tolerance 3 give resolution 800/400 = 2 and padding of 1.5 on every side. Only the
        /// first imageDisplay value is used.
        /// </summary>
        private NetTopologySuite.Geometries.Envelope GetEnvelopeFromIdentifyRequest(IdentifyParameters request)
        {
            // search extent is the mapExtent from the request
            double[] extentArray = request.mapExtent.Split(',').Select(c => double.Parse(c.Trim())).ToArray();

            // find the resolution
            double resolution = request.imageDisplay.Split(',').Select(c => int.Parse(c.Trim())).ToArray()[0] / Math.Abs(extentArray[2] - extentArray[0]);

            // create the envelope
            double tolerance = request.tolerance / resolution;

            var geom = GeometryFactory.ParseGeometry(request.geometryType, request.geometry);

            NetTopologySuite.Geometries.Envelope searchExtent;

            // Only an exact CydeTia.Models.Point type takes this branch; any other parsed geometry
            // is cast to CydeTia.Models.Envelope, which throws if it is not one.
            if (geom.GetType().FullName == "CydeTia.Models.Point")
            {
                var point = (Point) geom;
                searchExtent = new NetTopologySuite.Geometries.Envelope(point.x - tolerance, point.x + tolerance, point.y - tolerance,
                    point.y + tolerance);
            }
            else
            {
                var env = (CydeTia.Models.Envelope) geom;
                searchExtent = new NetTopologySuite.Geometries.Envelope(env.xmin - tolerance, env.xmax + tolerance, env.ymin - tolerance,
                    env.ymax + tolerance);
            }

            return searchExtent;
        }

        private IdentifyResponse GetIdenifyResultsFromLayers(IdentifyParameters request, NetTopologySuite.Geometries.Envelope searchExtent,
            List<LayerConfig> filteredLayerConfigs, ServiceConfig config)
        {
            IdentifyResponse result = new IdentifyResponse();

            foreach (var layerConfig in filteredLayerConfigs)
            {
                var sessionManager = new SessionProvider();

                var session = sessionManager.OpenCatalogSession(layerConfig);

                // build the search criteria
                var criteria = sessionManager.CreateLayerCriteria(layerConfig, session)
                    .Add(SpatialRestrictions.Filter(layerConfig.GeoField, searchExtent, 102100));

                int maxResults = config.MaxRecordCount;
                // A MaxRecordCount of zero leaves the query unlimited. The cap applies to each
                // layer separately, so the response can hold that many rows per layer.
                if (maxResults != 0)
                {
                    criteria = criteria.SetMaxResults(maxResults);
                }

                var results = criteria.List();

                sessionManager.Dispose();

                foreach (Hashtable res in results)
                {
                    var identifyResult = IdentifyResultFactory.BuildIdentifyResult(res, layerConfig, request.returnGeometry, request.Format);
                    result.results.Add(identifyResult);
                }
            }

            return result;
        }

        /// <summary>
        /// A string containing layerIds= keeps the layers whose UIId is listed, e.g. layerIds=1,3.
        /// After that text is removed, the rest must be comma-separated integers or int.Parse
        /// throws. The string all keeps every layer. Anything else, null included, keeps only the
        /// first layer, and First throws if none are configured.
        /// </summary>
        private List<LayerConfig> GetFilteredLayerConfigs(string filterString, List<LayerConfig> layerConfigs)
        {
            var filteredLayerConfigs = new List<LayerConfig>();

            if (filterString != null && filterString.Contains("layerIds="))
            {
                var filterPart = filterString.Replace("layerIds=", "");

                var layerIds = filterPart.Split(',').Select(c => int.Parse(c.Trim())).ToList();

                filteredLayerConfigs = layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            }
            else if (filterString == "all")
            {
                filteredLayerConfigs = layerConfigs;
            }
            else
            {
                // use the first one
                filteredLayerConfigs.Add(layerConfigs.First());
            }

            return filteredLayerConfigs;
        }
    }
}
