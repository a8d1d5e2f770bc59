/*
 * Answers WMS requests for a configured map service: map images, feature info at a clicked pixel,
 * and the capabilities document. GetMapAsync and GetFetureInfo both call BuildWMSRequest first,
 * which loads the service config, narrows the layer list to the requested names, checks and
 * normalises the bounding box, and fills a parameter dictionary. GetMapAsync passes that result to
 * RenderAsync in EPSG:4326. GetFetureInfo turns the pixel into a small search window and queries
 * each layer in turn. GetCapabilities fills a template XML from the web root with request URLs,
 * layers and extents, then serializes it.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using DataAccess;
using NetTopologySuite.Geometries;
using GeometryCore;
using GeospatialServices.Ogc.Common;
using GeospatialServices.Ogc.Wms;
using NHibernate;
using NHibernate.Spatial.Criterion;
using OSGeo.OSR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Dimension = GeospatialServices.Ogc.Wms.Dimension;

namespace CydeTia.Services
{
    public class WmsService : ImageService
    {
        /// <summary>
        /// Created in the constructor and used only by GetFetureInfo, to read popup templates and
        /// build default HTML.
        /// </summary>
        readonly AdminService _adminService;
        readonly FeatureService _featureService;
        #region Get Map

        /// <summary>
        /// Width and Height are nullable, and .Value throws InvalidOperationException when either
        /// is missing. The bbox string from BuildWMSRequest is rendered with SRID 4326.
        /// </summary>
        public async System.Threading.Tasks.Task<Image> GetMapAsync(WMSParameters request, string folder, string serviceName)
        {
            List<LayerConfig> layers; 
            StringDictionary parameters; 
            string bbox; 
            ServiceConfig serverConfig;
            BuildWMSRequest(request, folder, serviceName, out layers, out parameters, out bbox, out serverConfig);
            return await RenderAsync(layers, parameters, request.Width.Value, request.Height.Value, bbox, 4326);
        }
        #endregion

        #region Build Request
        /// <summary>
        /// The four results are filled in this order: config, layers, parameters, bbox. If the bbox
        /// is invalid, a WmsFault is thrown before any parameter is added.
        /// </summary>
        private static void BuildWMSRequest(WMSParameters request, string folder, string serviceName, out List<LayerConfig> layers, out StringDictionary parameters, out string bbox, out ServiceConfig serverConfig)
        {
            serverConfig = MetaDataConfigHelper.GetServerConfig(folder, serviceName, "WMS&VERSION=1.1.1");
            layers = serverConfig.LayerConfigs;
            if (!string.IsNullOrEmpty(request.Layers))
            {
                // Names are trimmed and compared case-insensitively, and the request's order is
                // kept. Unknown names are dropped silently and a repeated name adds its layer
                // twice. For example, " Roads,rivers" becomes ["roads","rivers"]. If no name
                // matches, layers ends up as an empty list.
                string[] layerNames = request.Layers.Split(',').Select(name => name.Trim().ToLower()).ToArray();
                List<LayerConfig> selectedLayers = new List<LayerConfig>();
                foreach (string layerName in layerNames)
                {
                    LayerConfig layer = layers.FirstOrDefault(l => l.Name.ToLower() == layerName);
                    if (layer != null)
                    {
                        selectedLayers.Add(layer);
                    }
                }
                layers = selectedLayers;
            }
            parameters = new StringDictionary();
            // A default box from the string table is used when the request has no bbox or its bbox
            // equals another table value.
            bbox = Localization.StringTable.Get(27208);
            if (!string.IsNullOrEmpty(request.Bbox) && request.Bbox.Trim() != Localization.StringTable.Get(27282))
            {
                // Only these two CRS values are accepted. Any other CRS with a usable bbox raises
                // InvalidCRS.
                if (request.CRS == "EPSG:4326" || request.CRS == "CRS:84")
                {
                    bbox = request.Bbox;
                    decimal minX = default(decimal);
                    decimal minY = default(decimal);
                    decimal maxX = default(decimal);
                    decimal maxY = default(decimal);
                    if (request.CRS == "CRS:84")
                    {
                        // Parsing uses the current culture. Fewer than four parts throw
                        // IndexOutOfRangeException, and non-numeric parts throw FormatException.
                        string[] coords = bbox.Split(',');
                        minX = decimal.Parse(coords[0], NumberStyles.Float);
                        minY = decimal.Parse(coords[1], NumberStyles.Float);
                        maxX = decimal.Parse(coords[2], NumberStyles.Float);
                        maxY = decimal.Parse(coords[3], NumberStyles.Float);
                    }
                    else if (request.CRS == "EPSG:4326")
                    {
                        // The axis order is swapped relative to CRS:84. "10,20,30,40" gives
                        // minY=10, minX=20, maxY=30, maxX=40, while under CRS:84 the same text
                        // gives minX=10, minY=20, maxX=30, maxY=40.
                        string[] coords = bbox.Split(',');
                        minY = decimal.Parse(coords[0], NumberStyles.Float);
                        minX = decimal.Parse(coords[1], NumberStyles.Float);
                        maxY = decimal.Parse(coords[2], NumberStyles.Float);
                        maxX = decimal.Parse(coords[3], NumberStyles.Float);
                    }
                    // The string is rebuilt with Y values first for both CRS values, so the
                    // renderer always gets one axis order.
                    bbox = string.Format(Localization.StringTable.Get(27338), minY, minX, maxY, maxX);
                    // Zero-width, zero-height and inverted boxes are rejected. The check runs
                    // after bbox has been reformatted, so a fault discards that value.
                    if (minX >= maxX || minY >= maxY)
                    {
                        throw new WmsFault(WmsExceptionCode.InvalidFormat, Localization.StringTable.Get(27372));
                    }
                }
                else
                {
                    throw new WmsFault(WmsExceptionCode.InvalidCRS, OgcErrorMessages.RequiredParameter(Localization.StringTable.Get(27400)));
                }
            }
            // Keys and most values come from the string table. StringDictionary.Add throws
            // ArgumentException if a key repeats.
            parameters.Add(Localization.StringTable.Get(27410), Localization.StringTable.Get(27426));
            parameters.Add(Localization.StringTable.Get(27444), request.Width.ToString());
            parameters.Add(Localization.StringTable.Get(27458), request.Height.ToString());
            string bgcolor = request.Bgcolor;
            // With Transparent true, an extra entry is added and the request's Bgcolor is kept as
            // given. Otherwise a missing Bgcolor gets a default from the table.
            if (request.Transparent.HasValue && request.Transparent.Value)
            {
                parameters.Add(Localization.StringTable.Get(27474), Localization.StringTable.Get(7196));
            }
            else if (bgcolor == null)
            {
                bgcolor = Localization.StringTable.Get(27500);
            }
            parameters.Add(Localization.StringTable.Get(27520), bgcolor);
            parameters.Add(Localization.StringTable.Get(20750), Localization.StringTable.Get(5284));
            // Format is passed through exactly as the request supplied it.
            parameters.Add(Localization.StringTable.Get(27538), request.Format);
            parameters.Add(Localization.StringTable.Get(27554), Localization.StringTable.Get(27572));
            parameters.Add(Localization.StringTable.Get(27588), bbox);
        }
        #endregion

        #region GetFeatureInfo
        /// <summary>
        /// Returns the filled popup of the first layer, in layer order, that has a feature near the
        /// pixel, or an empty string when none do.
        /// </summary>
        public string GetFetureInfo(string folder, string serviceName, WMSParameters request)
        {
            //Build  bbox and filter
            List<LayerConfig> layers;
            StringDictionary parameters;
            string bbox;
            ServiceConfig serverConfig;
            BuildWMSRequest(request, folder, serviceName, out layers, out parameters, out bbox, out serverConfig);
            MapRenderer renderer;
            double[] geoTransform;
            // The render context is prepared with the same size and box as GetMap, so its
            // rotation, pixel size, zoom and scale factor map pixels to the map drawn for this
            // request.
            PrepareRenderContext(request.Width.Value, request.Height.Value, bbox, 4326, out renderer, out geoTransform);
            // A radius of 5 gives a window 10 pixels wide. With PixelX=100, x runs from
            // (95+rotation)*pixelSize to (105+rotation)*pixelSize. Y is subtracted from the zoom
            // value, so a larger pixel row gives a smaller y.
            int radius = 5;
            double x0 = (request.PixelX - radius + renderer.GetRotation()) * renderer.GetPixelSize();
            double y0 = (renderer.GetZoom() - (request.PixelY + radius)) * renderer.GetScaleFactor();
            double x1 = (request.PixelX + radius + renderer.GetRotation()) * renderer.GetPixelSize();
            double y1 = (renderer.GetZoom() - (request.PixelY - radius)) * renderer.GetScaleFactor();
            // A NaN coordinate is replaced by 0, so the envelope always gets numeric bounds.
            if (double.IsNaN(x0))
            {
                x0 = 0;
            }
            if (double.IsNaN(y0))
            {
                y0 = 0;
            }
            if (double.IsNaN(x1))
            {
                x1 = 0;
            }
            if (double.IsNaN(y1))
            {
                y1 = 0;
            }
            string htmlPopup = string.Empty;
            foreach (var layer in layers)
            {
                // The 4326 window is copied for each layer because Transform overwrites its
                // arguments by ref.
                double minX = x0, minY = y0, maxX = x1, maxY = y1;
                // Features are stored in the server's SRID, so the window is reprojected from 4326
                // into it. That SRID must be a key in Singleton.Lookup.
                if (serverConfig.SpatialReference != 4326)
                {
                    var transform = SpatialReferenceHelper.BuildTrans("EPSG:4326", Singleton.Lookup[serverConfig.SpatialReference]);
                    SpatialReferenceHelper.Transform(ref minX, ref minY, transform, false);
                    SpatialReferenceHelper.Transform(ref maxX, ref maxY, transform, false);
                }
                // The NetTopologySuite Envelope constructor takes its arguments in the order x1,
                // x2, y1, y2.
                NetTopologySuite.Geometries.Envelope pixelExtent = new NetTopologySuite.Geometries.Envelope(minX, maxX, minY, maxY);
                Models.AdminViewModels.Popup popup = _adminService.GetPopup(layer.Id);
                SessionManager sessionManager = new SessionManager();
                ISession session = sessionManager.OpenSessionForLayer(layer); // get session
                ICriteria criteria = sessionManager.CreateLayerCriteria(layer, session);
                // The filter runs in the server's SRID, matching the reprojected window.
                criteria.Add(SpatialRestrictions.Filter(layer.GeoField, pixelExtent, serverConfig.SpatialReference));
                IList featureList = criteria.List();
                // The result list has already been read into memory, so it stays usable after the
                // session manager is disposed.
                sessionManager.Dispose();
                // Only the first feature fills the template, and each row must be a Hashtable for
                // this cast to succeed.
                if (featureList.Count > 0)
                {
                    string html = popup.PopupContent;
                    // An empty template falls back to HTML generated from the layer's id.
                    if (string.IsNullOrEmpty(html))
                        html = _adminService._generateDefaultHtml(layer.Id);
                    htmlPopup = _featureService.ReplaceHtmlPopup(html, (Hashtable)featureList[0]);
                    break;
                }
            }
            return htmlPopup;
        }
        #endregion

        #region GetCapabilities
        /// <summary>
        /// After Serialize, the stream's position is at its end. A caller reading it must rewind it
        /// first.
        /// </summary>
        public MemoryStream GetCapabilities(string folder, string serviceName, string currentUrl)
        {
            XmlSerializer r = new XmlSerializer(typeof(WMS_Capabilities), "http://www.opengis.net/cite");
            // The path is resolved through HttpContext.Current, so this only works inside an
            // ASP.NET request.
            FileStream fs = new FileStream(Path.Combine(System.Web.HttpContext.Current.Server.MapPath("/"), @"XMLSchema\wms_1_1_1.xml"), FileMode.Open, FileAccess.Read);
            WMS_Capabilities cap = ((WMS_Capabilities)(r.Deserialize(fs)));
            fs.Close();
            // currentUrl + "wms?" becomes the Get and Post address for GetCapabilities, GetMap and
            // GetFeatureInfo.
            SetFormatOnlineURL(cap, currentUrl + "wms?");

            List<GeospatialServices.Ogc.Wms.Layer> wmsLayers = new List<GeospatialServices.Ogc.Wms.Layer>();
            //get Extent
            ServiceConfig config = MetaDataConfigHelper.GetServerConfig(folder, serviceName, "WMS&VERSION=1.1.1");
           
            // Layer and full extents are converted from EPSG:3857 to EPSG:4326 with this one
            // transformation.
            OSGeo.OSR.CoordinateTransformation trans = SpatialReferenceHelper.BuildTrans("EPSG:3857", "EPSG:4326");
            foreach (LayerConfig l in config.LayerConfigs)
            {
                GeospatialServices.Ogc.Wms.Layer layer = new GeospatialServices.Ogc.Wms.Layer();

                // Every layer is advertised as queryable, with EPSG:4326 and CRS:84 and an ISO8601
                // time dimension.
                layer.Queryable = 1;
                layer.Name = l.Name;
                layer.Title = folder + @" - " + l.Name;
                layer.CRSList.Add("EPSG:4326");
                layer.CRSList.Add("CRS:84");
                BoundingBox b;
                // getExtent produces both the geographic box and the matching EPSG:4326
                // BoundingBox for the layer.
                layer.EX_GeographicBoundingBox = getExtent(trans, l.Extent, out b);
                layer.BoundingBoxList = new List<BoundingBox>() { b };
                layer.DimensionList = new List<Dimension>() { new Dimension() { Name = "time", Units = "ISO8601" } };
                wmsLayers.Add(layer);
            }
            // This replaces whatever child layers the template contained.
            cap.Capability.Layer.LayerList = wmsLayers;
            BoundingBox bme;
            cap.Capability.Layer.EX_GeographicBoundingBox=getExtent(trans, config.FullExtent,out bme);
            cap.Capability.Layer.BoundingBoxList = new List<BoundingBox>() { bme };
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("ms", "http://mapserver.gis.umn.edu/mapserver");
            ns.Add("", "http://www.opengis.net/cite");
            ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // The schemaLocation is attached to the root element as an extra attribute.
            System.Xml.XmlAttribute schemaLocation = new System.Xml.XmlDocument().CreateAttribute("xsi", "schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            schemaLocation.Value = "http://www.opengis.net/wms http://schemas.opengis.net/wms/1.1.1/wms_1_1_1.xsd  http://mapserver.gis.umn.edu/mapserver http://localhost:8080/geoserver/wms/dcsdm/CydeTiaServer/v2/1.1/1/?request=GetCapabilities&service=WMS&version=1.1.1&layers=4";
            cap.AnyAttr = new[] { schemaLocation };
            XmlSerializer s = new XmlSerializer(typeof(WMS_Capabilities), "http://www.opengis.net/cite");
            System.IO.MemoryStream _out = new System.IO.MemoryStream();
            s.Serialize(_out, cap, ns);

            return _out;
        }
        /// <summary>
        /// Each x and y pair is transformed from the envelope's corners. The x values become the
        /// West and East longitudes, and the y values become the South and North latitudes.
        /// </summary>
        private EX_GeographicBoundingBox getExtent(CoordinateTransformation trans, Models.Envelope envelope, out BoundingBox b)
        {
            var miny = envelope.xmin;
            var maxy = envelope.xmax;
            var minx = envelope.ymin;
            var maxx = envelope.ymax;
            SpatialReferenceHelper.Transform(ref miny, ref minx, trans, true);
            SpatialReferenceHelper.Transform(ref maxy, ref maxx, trans, true);
            // Bounds are rounded to whole degrees with midpoints going away from zero, so 12.5
            // becomes 13 and -12.5 becomes -13.
            var bound = new EX_GeographicBoundingBox()
            {
                WestBoundLongitude = Math.Round(miny, MidpointRounding.AwayFromZero),
                EastBoundLongitude = Math.Round(maxy, MidpointRounding.AwayFromZero),
                SouthBoundLatitude = Math.Round(minx, MidpointRounding.AwayFromZero),
                NorthBoundLatitude = Math.Round(maxx, MidpointRounding.AwayFromZero)
            };
            // The BoundingBox uses the rounded values in South, West, North, East order.
            b = new BoundingBox("EPSG:4326", (decimal)bound.SouthBoundLatitude, (decimal)bound.WestBoundLongitude, (decimal)bound.NorthBoundLatitude, (decimal)bound.EastBoundLongitude);
            return bound;
        }
        private void SetFormatOnlineURL(WMS_Capabilities cap, string url)
        {
            OnlineResource r = new OnlineResource()
            {
                Type = "simple",
                Href = url
            };
            // One OnlineResource is shared by Get and Post, and the same list instance is assigned
            // to all three operations.
            var dcpTyle = new List<DCPType>() { new DCPType() { HTTP = new HTTP() { Get = new Get() { OnlineResource = r }, Post = new Post() { OnlineResource = r } } } };
            // Because the list is shared, changing it for one operation changes it for all three.
            cap.Capability.Request.GetCapabilities.DCPTypeList = cap.Capability.Request.GetMap.DCPTypeList = cap.Capability.Request.GetFeatureInfo.DCPTypeList = dcpTyle;
        }
        #endregion

        /// <summary>
        /// Each WmsService creates its own AdminService and FeatureService.
        /// </summary>
        public WmsService() {
            _adminService = new AdminService();
            _featureService = new FeatureService();
        }
    }
}
