/*
 * Finds features of selected layers that lie near a point or envelope drawn on a map image.
 * Identify widens the input geometry by a pixel tolerance converted to map units, picks layers
 * from the layers parameter, and then queries each layer with a spatial filter on that envelope,
 * turning each row into an identify result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NHibernate;
using CydeTia.Models;
using CydeTia.Configs;
using CydeTia.Adapters;
using System.Data;
using CydeTia.Models.AdminViewModels;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using CydeTia.Helpers;
using NetTopologySuite.Geometries;

namespace CydeTia.Services
{
    class IdentifyService
    {
        internal IdentifyResponse Identify(IdentifyParameters parameters, ServiceConfig serviceConfig)
        {
            //Layers to be identified
            var layers = serviceConfig.LayerConfigs;

            var searchEnvelope = _calculatorSearchEnvelope(parameters);

            var selectedLayers = _getLayers(parameters.layers, layers);

            //Query database
            var response = _queryResponse(parameters, searchEnvelope, selectedLayers, serviceConfig);

            return response;
        }

        /// <summary>
        /// mapScale is pixels per map unit. For example, image width 1000 with an extent x from 0
        /// to 5000 gives 0.2, so a tolerance of 3 pixels becomes a distance of 15. A point at (100,
        /// 200) then yields x 85 to 115 and y 185 to 215. Every imageDisplay entry must parse as an
        /// integer, even though only the width is used.
        /// </summary>
        private NetTopologySuite.Geometries.Envelope _calculatorSearchEnvelope(IdentifyParameters parameters)
        {
            //mapExtent = xmin,ymin,xmax,ymax
            double[] mapExtent = parameters.mapExtent.Split(',').Select(c => Double.Parse(c.Trim())).ToArray();

            //imageDisplay = width,height,dpi
            double mapScale = parameters.imageDisplay.Split(',').Select(c => Int32.Parse(c.Trim())).ToArray()[0] / (Math.Abs(mapExtent[2] - mapExtent[0]));

            //Search tolerance
            var distance = parameters.tolerance / mapScale;

            var geometry = App.Geometry.GeometryFactory.ParseGeometry(parameters.geometryType, parameters.geometry);

            NetTopologySuite.Geometries.Envelope envelope;
            //Calculator envelope for search
            if (geometry.GetType().Name == "Point")
            {
                var point = (Models.Point)(object)geometry;
                // The Envelope constructor takes x1, x2, y1, y2, so both x bounds come before the
                // y bounds.
                envelope = new NetTopologySuite.Geometries.Envelope(point.x - distance, point.x + distance, point.y - distance, point.y + distance);
            }
            else
            {
                // Every geometry whose runtime type name is not Point lands here, so a geometry of
                // any other kind fails this cast.
                var env = (Models.Envelope)(object)geometry;
                envelope = new NetTopologySuite.Geometries.Envelope(env.xmin - distance, env.xmax + distance, env.ymin - distance, env.ymax + distance);
            }

            return envelope;
        }

        private IdentifyResponse _queryResponse(IdentifyParameters parameters, NetTopologySuite.Geometries.Envelope searchEnvelope, List<LayerConfig> layers, ServiceConfig serviceConfig)
        {
            var response = new IdentifyResponse();
            foreach (var layer in layers)
            {

                var session = new DynamicSessionHelper();
                var mySession = session.Session(layer);

                // The envelope is always tagged with spatial reference 102100, whatever the layer,
                // and is filtered against the column named by layer.GeoField.
                var query = session.CreateCustomCriteria(layer, mySession).Add(SpatialRestrictions.Filter(layer.GeoField, searchEnvelope, 102100));
                var maxRecordCount = serviceConfig.MaxRecordCount;
                // Zero disables the limit, which applies to each layer separately.
                if (maxRecordCount != 0)
                {
                    query = query.SetMaxResults(maxRecordCount);
                }
                IList results = query.List();

                session.Dispose();

                foreach (var result in results)
                {
                    var identifyResult = App.Identify.IdentifyResultFactory.BuildIdentifyResult((Hashtable)result, layer, parameters.returnGeometry, parameters.Format);

                    response.results.Add(identifyResult);
                }
            }

            return response;
        }

        /// <summary>
        /// "visible:0,2" selects the layers with UIId 0 and 2. "all" returns the configured list
        /// itself. Anything else, null included, yields only the first configured layer, and this
        /// throws when no layer is configured. The "visible:" text is found anywhere in the string,
        /// and every occurrence is removed before splitting.
        /// </summary>
        private List<LayerConfig> _getLayers(string strLayers, List<LayerConfig> allLayers)
        {
            var layers = new List<LayerConfig>();
            if (strLayers != null && strLayers.Contains("visible:"))
            {
                var layerIds = strLayers.Replace("visible:", "").Split(',').Select(i => Int32.Parse(i.Trim())).ToList();
                layers = allLayers.Where(l => layerIds.Contains(l.UIId)).ToList();
            }
            else if (strLayers == "all")
            {
                layers = allLayers;
            }
            else
            {
                layers.Add(allLayers.First());
            }

            return layers;
        }
    }
}
