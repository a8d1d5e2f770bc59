/*
 * Answers an identify request by turning the caller's point or box, plus a pixel tolerance, into a
 * map-unit search envelope, choosing which configured layers to search, and querying each layer's
 * database for features inside that envelope. Identify runs CalcBuffer, GetLayerConfigs and
 * QueryResult in that order. QueryResult opens and disposes one session per layer and adds every
 * returned row, converted by BuildIdentifyResult, to a single response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using DataAccess;
using Identify;
using NHibernate.Spatial.Criterion;
using OSGeo.OSR;
using Parsing;

namespace CydeTia.Services
{
    public class IdentifyService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdentifyResponse Identify(IdentifyParameters parameters, ServiceConfig serviceConfig)
        {
            var layerConfigs = serviceConfig.LayerConfigs;
            var searchWindow = CalcBuffer(parameters);
            var layers = GetLayerConfigs(parameters.layers, layerConfigs);
            return QueryResult(parameters, searchWindow, layers, serviceConfig);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NetTopologySuite.Geometries.Envelope CalcBuffer(IdentifyParameters parameters)
        {
            // Tolerance is in pixels, so it is divided by pixels per map unit. With mapExtent
            // "0,0,100,100" and imageDisplay "400,300,96", resX is 400/100 = 4, and a tolerance of
            // 3 gives a buffer of 0.75. A zero-width extent makes resX infinite and the buffer 0.
            var extArray = parameters.mapExtent.Split(',').Select(c => double.Parse(c.Trim())).ToArray();
            var resX = parameters.imageDisplay.Split(',').Select(c => int.Parse(c.Trim())).ToArray()[0] / Math.Abs(extArray[2] - extArray[0]);
            var buffer = parameters.tolerance / resX;

            var geometry = GeometryParser.ParseGeometry(parameters.geometryType, parameters.geometry);
            // A point (10,20) with buffer 0.75 yields x 9.25–10.75 and y 19.25–20.75. Any other
            // parsed geometry is cast to Envelope and widened on all sides, and that cast throws
            // if the geometry is not one.
            if (geometry.GetType().Name == "Point")
            {
                var point = (Point)geometry;
                return new NetTopologySuite.Geometries.Envelope(point.x - buffer, point.x + buffer, point.y - buffer, point.y + buffer);
            }
            var env = (Envelope)geometry;
            return new NetTopologySuite.Geometries.Envelope(env.xmin - buffer, env.xmax + buffer, env.ymin - buffer, env.ymax + buffer);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IdentifyResponse QueryResult(IdentifyParameters parameters, NetTopologySuite.Geometries.Envelope searchWindow, List<LayerConfig> layerConfigs, ServiceConfig serviceConfig)
        {
            var response = new IdentifyResponse();

            foreach (var layerConfig in layerConfigs)
            {
                var dbHelper = new SessionManager();
                var session = dbHelper.OpenSessionForLayer(layerConfig);
                var newCriteria = dbHelper.CreateLayerCriteria(layerConfig, session);

                //// 添加几何过滤条件
                newCriteria = newCriteria.Add(SpatialRestrictions.Filter(layerConfig.GeoField, searchWindow, serviceConfig.SpatialReference));

                // A MaxRecordCount of 0 leaves the row count unlimited. Otherwise it caps the rows
                // per layer, not for the whole response.
                var maxResults = serviceConfig.MaxRecordCount;
                if (maxResults != 0)
                {
                    newCriteria = newCriteria.SetMaxResults(maxResults);
                }

                var datas = newCriteria.List();
                // List has already materialised the rows, so the session helper is released before
                // they are read. Each row must be a Hashtable or the cast throws.
                dbHelper.Dispose();
                foreach (var data in datas)
                {
                    var hWStData = (Hashtable)data;
                    var result = hWStData.BuildIdentifyResult(layerConfig, parameters.returnGeometry, parameters.f);
                    response.results.Add(result);
                }
            }

            return response;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<LayerConfig> GetLayerConfigs(string layersString, List<LayerConfig> layerConfigs)
        {
            var layers = new List<LayerConfig>();
            // "layerIds:1,3" keeps configs whose UIId is 1 or 3, in config order. Unknown ids are
            // dropped silently, and a non-numeric id makes int.Parse throw. "all" returns the
            // given list itself. Null or any other text falls back to the first config, which
            // throws on an empty list.
            if (layersString != null && layersString.Contains("layerIds:"))
            {
                var idsString = layersString.Replace("layerIds:", string.Empty);
                var ids = idsString.Split(',').Select(i => int.Parse(i.Trim())).ToList();
                layers = layerConfigs.Where(l => ids.Contains(l.UIId)).ToList();
            }
            else if (layersString == "all")
            {
                layers = layerConfigs;
            }
            else
            {
                //// 默认第一个图层
                layers.Add(layerConfigs.First());
            }

            return layers;
        }
    }
}
