/*
 * Serves three WMS 1.3.0 operations for one configured service: map images, feature-info popup
 * text and a capabilities document. GetMapImage and GetFeatureInfoText both begin with
 * PrepareMapRequest, which loads the service's layer configs, filters and orders them by the
 * requested layer list, checks the bbox and CRS, and fills a parameter dictionary. Feature info
 * then uses InitBbox to turn the bbox into a pixel scale and origin, builds a small envelope
 * around the clicked pixel, and returns the popup for the first layer with a matching row.
 * Capabilities fills an XML template read from disk with one entry per configured layer and
 * serializes it.
 */
using CydeTia.Configs;
using CydeTia.Services;
using GeospatialServices.Ogc.Wms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace WmsServices
{
    internal class WmsMapImageService : CommonMapImageService
    {
        /// <summary>
        /// Looked up per layer id in GetFeatureInfoText to get the popup template for that layer.
        /// </summary>
        private PopupRepository _geoCacheAdmin;
        /// <summary>
        /// Renders a popup template against the attribute row of the first matching feature.
        /// </summary>
        private TemplateEngine _templateEngine;

        public WmsMapImageService()
        {
            _geoCacheAdmin = new PopupRepository();
            _templateEngine = new TemplateEngine();
        }

        #region WMS Requests

        internal System.Drawing.Image GetMapImage(CydeTia.Models.WMSParameters parms, string serviceGroup, string serviceName)
        {
            List<LayerConfig> layerConfigs;
            StringDictionary optionalParameters;
            string bbox;
            PrepareMapRequest(parms, serviceGroup, serviceName, out layerConfigs, out optionalParameters, out bbox);
            // Width and Height are nullable, so .Value throws InvalidOperationException when the
            // request omits either one.
            return CreateImage(layerConfigs, optionalParameters, parms.Width.Value, parms.Height.Value, bbox, 4326);
        }

        private static void PrepareMapRequest(CydeTia.Models.WMSParameters parms, string serviceGroup, string serviceName, out List<LayerConfig> layerConfigs, out StringDictionary optionalParameters, out string bbox)
        {
            var serviceConfig = ConfigLoader.GetServiceConfigOverhead(serviceGroup, serviceName, OverheadConstants.PDS_AUTHKEY);
            layerConfigs = serviceConfig.LayerConfigs;
            if (!string.IsNullOrEmpty(parms.Layers))
            {
                var layerNames = parms.Layers.Split(',').Select(l => l.Trim().ToLower()).ToArray();
                // Matching is case-insensitive, and a requested name with no config is silently
                // dropped. Empty entries such as the middle of "a,,b" match nothing.
                layerConfigs = layerConfigs.Where(l => layerNames.Contains(l.Name.ToLower())).ToList();
                // need to order layers based on order specified in query parameter
                var order = new List<string>(layerNames);
                // OrderBy is stable and IndexOf returns the first occurrence, so "roads,parcels"
                // puts roads first even when the config lists parcels first. When Layers is empty,
                // the config order is kept.
                layerConfigs = layerConfigs.OrderBy(l => order.IndexOf(l.Name.ToLower())).ToList();
            }
            optionalParameters = new StringDictionary();
            // The default bbox stands when the request has no bbox or sends the EMPTY_BBOX value;
            // that value is not validated below.
            bbox = OverheadConstants.DEFAULT_BBOX;
            if (!string.IsNullOrEmpty(parms.Bbox) && parms.Bbox.Trim() != OverheadConstants.EMPTY_BBOX)
            {
                // Only the two supported CRS codes pass. Any other code with a non-empty bbox is
                // rejected as InvalidCRS.
                if (parms.CRS == OverheadConstants.EPSG_4326 || parms.CRS == OverheadConstants.EPSG_102100)
                {
                    bbox = parms.Bbox;
                    decimal xmin = 0, xmax = 0, ymin = 0, ymax = 0;
                    if (parms.CRS == OverheadConstants.EPSG_102100)
                    {
                        // The code assumes four comma-separated numbers. Fewer throw
                        // IndexOutOfRangeException, and non-numeric text throws FormatException,
                        // not a WmsFault.
                        var coords = bbox.Split(',');
                        xmin = decimal.Parse(coords[0]);
                        ymin = decimal.Parse(coords[1]);
                        xmax = decimal.Parse(coords[2]);
                        ymax = decimal.Parse(coords[3]);
                    }
                    else if (parms.CRS == OverheadConstants.EPSG_4326)
                    {
                        // Under WMS 1.3.0, EPSG:4326 uses latitude/longitude axis order, so the
                        // first and third values are read as y.
                        var coords = bbox.Split(',');
                        ymin = decimal.Parse(coords[0]);
                        xmin = decimal.Parse(coords[1]);
                        ymax = decimal.Parse(coords[2]);
                        xmax = decimal.Parse(coords[3]);
                    }
                    // Zero-area or inverted boxes are refused. For example, "10,5,10,8" in 102100
                    // has xmin equal to xmax.
                    if (xmin >= xmax || ymin >= ymax)
                    {
                        throw new WmsFault(WmsExceptionCode.InvalidFormat, "Invalid bbox");
                    }
                }
                else
                {
                    throw new WmsFault(WmsExceptionCode.InvalidCRS, MessageFormatter.Format("Invalid CRS '{0}'"));
                }
            }
            // StringDictionary.Add throws on a duplicate key, so each key may be added only once
            // in this method.
            optionalParameters.Add(WmsRequestParameters.BBOX, bbox);
            optionalParameters.Add(WmsRequestParameters.WIDTH, parms.Width.ToString());
            optionalParameters.Add(WmsRequestParameters.HEIGHT, parms.Height.ToString());
            string bgcolor;
            if (parms.Transparent.HasValue && parms.Transparent.Value)
            {
                optionalParameters.Add(WmsRequestParameters.TRANSPARENT, "TRUE");
                // When transparent, no default colour is applied, and the value stored may be
                // null.
                bgcolor = parms.Bgcolor;
            }
            else
            {
                bgcolor = parms.Bgcolor ?? "#FFFFFF"; 
            }
            optionalParameters.Add(WmsRequestParameters.BGCOLOR, bgcolor);
            optionalParameters.Add(WmsRequestParameters.SERVICE, "WMS");
            optionalParameters.Add(WmsRequestParameters.FORMAT, parms.Format);
            optionalParameters.Add(WmsRequestParameters.VERSION, "1.3.0");
            optionalParameters.Add(WmsRequestParameters.CRS, parms.CRS);
        }

        internal string GetFeatureInfoText(string serviceGroup, string serviceName, CydeTia.Models.WMSParameters parms)
        {
            List<LayerConfig> layerConfigs;
            StringDictionary optionalParameters;
            string bbox;
            PrepareMapRequest(parms, serviceGroup, serviceName, out layerConfigs, out optionalParameters, out bbox);
            MapRenderContext map;
            double[] aCoords;
            InitBbox(parms, bbox, out map, out aCoords);
            // The query box reaches five pixels on each side of the clicked pixel (I, J), so
            // clicks near a feature still hit it.
            int maxBuffer = 5;
            // Because OriginX is xmin / scaleX, this reduces to xmin + (I - 5) * scaleX. Y runs
            // from the top: ymax - (J ± 5) * scaleY. Example: bbox "0,0,1000,500" at 100x50 gives
            // scale 10 and OriginY 50. I=20, J=10 then yields x 150..250 and y 450..350. Min and
            // max y swap, and the Envelope constructor orders its pairs.
            var minqPixelX = (parms.I.Value - maxBuffer + (double)map.OriginX) * map.PixelScaleX;
            var minqPixelY = ((double)map.OriginY - (parms.J.Value - maxBuffer)) * map.PixelScaleY;
            var maxqPixelX = (parms.I.Value + maxBuffer + (double)map.OriginX) * map.PixelScaleX;
            var maxqPixelY = ((double)map.OriginY - (parms.J.Value + maxBuffer)) * map.PixelScaleY;
            // A NaN coordinate is replaced with 0 so that no NaN reaches the transform or the
            // envelope.
            if (double.IsNaN(minqPixelX)) { minqPixelX = 0; }
            if (double.IsNaN(minqPixelY)) { minqPixelY = 0; }
            if (double.IsNaN(maxqPixelX)) { maxqPixelX = 0; }
            if (double.IsNaN(maxqPixelY)) { maxqPixelY = 0; }
            // The envelope corners are transformed from 102100 to 4326 before the spatial query.
            OSGeo.OSR.CoordinateTransformation wct = CoordinateTransformer.CreateTransformation("102100", "4326");

            CoordinateTransformer.TransformPoint(ref minqPixelX, ref minqPixelY, wct, false);
            CoordinateTransformer.TransformPoint(ref maxqPixelX, ref maxqPixelY, wct, false);

            string returnValue = "";

            NetTopologySuite.Geometries.Envelope env = new NetTopologySuite.Geometries.Envelope(minqPixelX, maxqPixelX, minqPixelY, maxqPixelY);

            // Layers are queried in the requested order. The first layer that returns any row
            // wins, and later layers are not queried.
            foreach (var layerConfig in layerConfigs)
            {
                var popupModel = _geoCacheAdmin.GetPopup(layerConfig.Id);

                var orm = new SpatialQueryFactory();
                using (var session = orm.OpenSession(layerConfig))
                {
                    var crit0 = orm.GetCriteria(layerConfig, session);
                    // The spatial filter is tagged with SRID 102100.
                    crit0.Add(NHibernate.Spatial.Criterion.SpatialRestrictions.Filter
                            (layerConfig.GeoField, env, int.Parse("102100")));
                    System.Collections.IList results = crit0.List();

                    if (results.Count > 0)
                    {
                        // Only the first row is rendered, and it is cast to Hashtable, so the
                        // criteria must return rows as hashtables.
                        returnValue = _templateEngine.PopupContent(popupModel.PopupContent, (Hashtable)results[0]);
                        return returnValue;
                    }
                }
            }
            // An empty string means no layer had a feature inside the envelope.
            return returnValue;
        }

        /// <summary>
        /// Derives a pixel-to-map scale from the bbox, read as x,y,x,y regardless of CRS. The
        /// origin is expressed in pixels: the left edge and the top edge, each divided by its
        /// scale.
        /// </summary>
        private void InitBbox(CydeTia.Models.WMSParameters parms, string parmbbox, out MapRenderContext map, out double[] aCoords)
        {
            map = new MapRenderContext();
            map.Display.m_Rect_Client.Width = parms.Width.Value;
            map.Display.m_Rect_Client.Height = parms.Height.Value;
            aCoords = parmbbox.Split(',').Select(p => double.Parse(p.Trim())).ToArray();
            // For example, bbox width 1000 over 100 pixels gives 10 units per pixel.
            map.PixelScaleX = (aCoords[2] - aCoords[0]) / ((double)parms.Width * 1.0);
            map.PixelScaleY = (aCoords[3] - aCoords[1]) / ((double)parms.Height * 1.0);

            map.OriginX = aCoords[0] / map.PixelScaleX;
            map.OriginY = aCoords[3] / map.PixelScaleY;
            map.Projection = 4326;
        }


        internal MemoryStream GetCapabilitiesXml(string serviceGroup, string serviceName, string host)
        {
            var ser = new XmlSerializer(typeof(WMS_Capabilities), OverheadConstants.MAP_NS);
            // The template is read from the controllers folder through HttpContext.Current, so
            // this method needs an active HTTP request.
            var capTemplateStream = new FileStream(Path.Combine(HttpContext.Current.Server.MapPath("~/Areas/Ogc/Controllers"), "Capabilities.xml"), FileMode.Open, FileAccess.Read);
            var cap = (WMS_Capabilities)ser.Deserialize(capTemplateStream);
            capTemplateStream.Close();
            // The GetCapabilities, GetMap and GetFeatureInfo entries all point at the same
            // endpoint under the given host.
            UpdateCapabilitiesOnlineResources(cap, host + "api/geocache/service/");

            var layerList = new List<Layer>();
            ServiceConfig serviceConfig = ConfigLoader.GetServiceConfigOverhead(serviceGroup, serviceName, OverheadConstants.PDS_AUTHKEY);
            var transCRS = CoordinateTransformer.CreateTransformation("4326", "102100");
            BoundingBox bb;
            // Every layer is advertised as queryable in both supported CRS codes. Its extent is
            // converted once into a geographic box and once into a CRS bounding box.
            foreach (var layerConfig in serviceConfig.LayerConfigs)
            {
                var layer = new Layer();
                layer.Queryable = 1;
                layer.Name = layerConfig.Name;
                layer.Title = serviceGroup + @" \ " + layerConfig.Name;
                layer.CRSList.Add(OverheadConstants.EPSG_4326);
                layer.CRSList.Add(OverheadConstants.EPSG_102100);
                BoundingBox bb2;
                layer.EX_GeographicBoundingBox = ReprojectToLatLonBoundingBox(transCRS, layerConfig.Extent, out bb2);
                layer.BoundingBoxList = new List<BoundingBox>() { bb2 };
                layerList.Add(layer);
            }
            cap.Capability.Layer.LayerList = layerList;
            // The root layer advertises the service's full extent, computed with the same
            // transformation as each child layer.
            cap.Capability.Layer.EX_GeographicBoundingBox = ReprojectToLatLonBoundingBox(transCRS, serviceConfig.FullExtent, out bb);
            cap.Capability.Layer.BoundingBoxList = new List<BoundingBox>() { bb };
            var ns = new XmlSerializerNamespaces();
            ns.Add(OverheadConstants.W3_XML_INSTANCE, OverheadConstants.W3_XMLSCHEMA_PREFIX);
            ns.Add("", OverheadConstants.MAP_NS);
            ns.Add(OverheadConstants.W3_XLINK_PREFIX, OverheadConstants.W3_XLINK);

            ns.Add("ComprehensiveWebMap_1.3.0.xsd", OverheadConstants.SCHEMA_URL);
            var ser2 = new XmlSerializer(typeof(WMS_Capabilities), OverheadConstants.MAP_NS);
            var stream = new MemoryStream();
            // After Serialize the stream is positioned at its end, so a caller must rewind it
            // before reading.
            ser2.Serialize(stream, cap, ns);
            return stream;
        }

        private EX_GeographicBoundingBox ReprojectToLatLonBoundingBox(OSGeo.OSR.CoordinateTransformation trans, CydeTia.Models.Envelope extent, out BoundingBox bb)
        {
            double dfXmin = extent.xmin;
            double dfXmax = extent.xmax;
            double dfYmin = extent.ymin;
            double dfYmax = extent.ymax;
            // Only the two corners (xmin,ymin) and (xmax,ymax) are transformed, not the full
            // outline.
            CoordinateTransformer.TransformPoint(ref dfXmin, ref dfYmin, trans, true);
            CoordinateTransformer.TransformPoint(ref dfXmax, ref dfYmax, trans, true);
            // Values are rounded to whole numbers away from zero. For example, 12.5 becomes 13 and
            // -12.5 becomes -13.
            var ex_box = new EX_GeographicBoundingBox
            {
                WestBoundLongitude = (double)Math.Round(dfXmin, MidpointRounding.AwayFromZero),
                EastBoundLongitude = (double)Math.Round(dfXmax, MidpointRounding.AwayFromZero),
                SouthBoundLatitude = (double)Math.Round(dfYmin, MidpointRounding.AwayFromZero),
                NorthBoundLatitude = (double)Math.Round(dfYmax, MidpointRounding.AwayFromZero),
            };

            // The arguments follow 4326 axis order: south, west, north, east. This matches the
            // lat/lon reading in PrepareMapRequest.
            bb = new BoundingBox(OverheadConstants.EPSG_4326, (decimal)ex_box.SouthBoundLatitude, (decimal)ex_box.WestBoundLongitude,
                (decimal)ex_box.NorthBoundLatitude, (decimal)ex_box.EastBoundLongitude);
            return ex_box;
        }

        private void UpdateCapabilitiesOnlineResources(WMS_Capabilities cap, string uri)
        {
            var onlineResource = new OnlineResource
            {
                Type = OverheadConstants.W3_XLINK_TYPE_SIMPLE,
                Href = uri
            };
            // A single OnlineResource instance is shared by GET and POST, so both use the same
            // href.
            var dcpTypes = new List<DCPType> { new DCPType { HTTP = new HTTP { Get =  new Get { OnlineResource = onlineResource },
                                                                              Post = new Post { OnlineResource = onlineResource } } } };
            // The three operations share one DCPType list instance.
            cap.Capability.Request.GetCapabilities.DCPTypeList = cap.Capability.Request.GetMap.DCPTypeList =
                cap.Capability.Request.GetFeatureInfo.DCPTypeList = dcpTypes;
        }
        #endregion
    }
}
