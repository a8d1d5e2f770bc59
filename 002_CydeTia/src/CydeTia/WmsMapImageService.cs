/*
 * Answers WMS requests for configured service layers. GetMapImage and GetFeatureInfoHtml both call
 * PrepareRequestParameters first, which selects the requested layer configs and rewrites the
 * bounding box in min-lat, min-lon, max-lat, max-lon order. The map path then renders through the
 * inherited RenderMapImage. The feature-info path queries each layer's features around a clicked
 * pixel. BuildCapabilitiesXml loads a capabilities template, points the request endpoints at the
 * given base URL, replaces the layer list with one entry per configured layer and serializes the
 * result.
 */
namespace WmsMapImaging {
  using System;
  using System.Collections;
  using System.IO;
  using System.Collections.Specialized;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.Globalization;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using NHibernate;
  using NHibernate.Criterion;
  using GeospatialServices.Ogc.Wms;
  using Layer = GeospatialServices.Ogc.Wms.Layer;
  using CydeTia.Configs;
  using CydeTia.Models;
  using CydeTia.Models.AdminViewModels;
  using System.ComponentModel;
  using NHibernate.Spatial.Criterion;
  using System.Web;
  using NetTopologySuite.Geometries;
  using GeospatialServices.Ogc;
  using OSGeo.OSR;
  using Admin.Layers;
  using FeatureEditing;
  using MapRendering;
  using Localization;
  using ServiceLayerManagement;
  using ResourceHelpers;
  using DataSessions;
      using CydeTia.Services;
  using Dimension = GeospatialServices.Ogc.Wms.Dimension;
  // Names the provider that LicenseManager.Validate consults in the static constructor.
  [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
#pragma warning disable
internal class WmsMapImageService :CommonMapImageService {
     
    /// <summary>
    /// Supplies each layer's popup template to GetFeatureInfoHtml.
    /// </summary>
    private CatalogManager catalogManager = new CatalogManager();
     
    /// <summary>
    /// Fills a popup template from the attribute table of a matched feature.
    /// </summary>
    private FeatureLayerEditor featureLayerEditor = new FeatureLayerEditor();

    [MethodImpl(MethodImplOptions.NoInlining)]
    static WmsMapImageService() {
      // Runs once before the type is first used; if validation throws, the type initializer fails
      // and every later use of the class fails with it.
      LicenseManager.Validate(typeof(WmsMapImageService));
    }

     
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal Image GetMapImage(WMSParameters wmsParameters, string layerName, string url) {
    List<LayerConfig> layerConfigs;
    StringDictionary parameterCollection;
    string strBBOX;
    PrepareRequestParameters(wmsParameters, layerName, url, out layerConfigs, out parameterCollection, out strBBOX);
    // Width and Height are read through .Value, so a request that lacks either throws
    // InvalidOperationException here.
    return RenderMapImage(layerConfigs, parameterCollection, wmsParameters.Width.Value, wmsParameters.Height.Value, strBBOX, 4326);
      }
#pragma warning restore
#pragma warning disable

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void PrepareRequestParameters(WMSParameters wmsParameters, string layerName, string url, out List<LayerConfig> layerConfigs, out StringDictionary parameterCollection, out string strBBOX) {
    // Get share parameters for all layers
    layerConfigs = ServiceLayerHelpers.GetServiceConfig(layerName, url, StringResources.GetString2(12532)).LayerConfigs;
    // When LAYERS is null or empty, every configured layer is kept.
    if (!string.IsNullOrEmpty(wmsParameters.Layers)) {
      // Filter out the interested channel
      string[] arrLayerName = (from l in wmsParameters.Layers.Split(',') select l
      // Skip white spaces
      .Trim().ToLower()).ToArray();
      var layerConfigList = new List<LayerConfig>();
      // Unknown names are dropped without error, results follow the request order, and a repeated
      // name such as "roads,Roads" adds the same config twice.
      foreach (var item in arrLayerName) {
        var item_1 = item;
        var e = layerConfigs.FirstOrDefault(l => l.Name.ToLower() == item_1);
        if (e != null) {
          layerConfigList.Add(e);
        }
      }
      // If no name matches, the list ends up empty and later rendering or queries see no layers.
      layerConfigs = layerConfigList;
    }
    parameterCollection = new StringDictionary();
    // This default bbox stays in place when Bbox is missing or equals the resource value checked
    // on the next line.
    strBBOX = StringResources.GetString2(17232);
    if (!string.IsNullOrEmpty(wmsParameters.Bbox) && wmsParameters.Bbox.Trim() != StringResources.GetString2(32596)) {
      // Recalculate bbox to support inverted axis
      if (wmsParameters.CRS == "CRS:84" || wmsParameters.CRS == "urn:ogc:def:crs:EPSG::41001") {
        strBBOX = wmsParameters.Bbox;
        decimal minLat = 0;
        decimal minLon = 0;
        decimal maxLat = 0;
        decimal maxLon = 0;
        // This identifier gives the bbox latitude first, so the values are read in their given
        // order.
        if (wmsParameters.CRS == "urn:ogc:def:crs:EPSG::41001") {
          var arrBBOX = strBBOX.Split(',');
          // Fewer than four comma-separated parts throw IndexOutOfRangeException, and non-numeric
          // parts throw FormatException, rather than a WmsFault.
          minLat = decimal.Parse(arrBBOX[0], NumberStyles.Float, CultureInfo.InvariantCulture);
          minLon = decimal.Parse(arrBBOX[1], NumberStyles.Float, CultureInfo.InvariantCulture);
          maxLat = decimal.Parse(arrBBOX[2], NumberStyles.Float, CultureInfo.InvariantCulture);
          maxLon = decimal.Parse(arrBBOX[3], NumberStyles.Float, CultureInfo.InvariantCulture);
        } else if (wmsParameters.CRS == "CRS:84") {
          var arrBBOX = strBBOX.Split(',');
          minLon = decimal.Parse(arrBBOX[0], NumberStyles.Float, CultureInfo.InvariantCulture);
          minLat = decimal.Parse(arrBBOX[1], NumberStyles.Float, CultureInfo.InvariantCulture);
          maxLon = decimal.Parse(arrBBOX[2], NumberStyles.Float, CultureInfo.InvariantCulture);
          maxLat = decimal.Parse(arrBBOX[3], NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        // Invariant culture keeps a dot as the decimal separator whatever the server locale.
        strBBOX = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", minLat, minLon, maxLat, maxLon);
        // Zero-area and inverted boxes are rejected, for example minLat equal to maxLat.
        if (minLat >= maxLat || minLon >= maxLon) {
          throw new WmsFault(WmsExceptionCode.InvalidFormat, "Bbox parameter is incorrect.");
        }
      } else {
        throw new WmsFault(WmsExceptionCode.InvalidCRS, MessageFormatter.FormatMessage("Unsuported CRS "));
      }
    }
    // StringDictionary.Add throws on a duplicate key, and it treats keys case-insensitively, so
    // each key may be added only once.
    parameterCollection.Add("SERVICE", "WMS");
    // A null nullable turns into an empty string through ToString.
    parameterCollection.Add("WIDTH", wmsParameters.Width.ToString());
    parameterCollection.Add("HEIGHT", wmsParameters.Height.ToString());
    string transparentColor = wmsParameters.Bgcolor;
    // When TRANSPARENT is true, BGCOLOR passes Bgcolor exactly as received, even null; otherwise a
    // null color is replaced by a default resource value.
    if (wmsParameters.Transparent.HasValue && wmsParameters.Transparent.Value) {
      parameterCollection.Add("TRANSPARENT", StringResources.GetString2(9758));
    } else {
      if ((transparentColor == null)) {
        transparentColor = StringResources.GetString2(32724);
      }
    }
    parameterCollection.Add("BGCOLOR", transparentColor);
    parameterCollection.Add("REQUEST", "GetMap");
    parameterCollection.Add("FORMAT", wmsParameters.Format);
    // The version sent is always 1.3.0, whatever the client requested.
    parameterCollection.Add("VERSION", "1.3.0");
    parameterCollection.Add("BBOX", strBBOX);
      }
#pragma warning restore
     

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal string GetFeatureInfoHtml(string layerName, string url, WMSParameters wmsParameters) {
    List<LayerConfig> layerConfigs;
    StringDictionary parameterCollection;
    string strBBOX;
    PrepareRequestParameters(wmsParameters, layerName, url, out layerConfigs, out parameterCollection, out strBBOX);
    MapRenderer renderer;
    double[] resolutions;
    // Builds a renderer for the same image size and bbox so that pixel positions can be turned
    // into map units.
    InitializeRenderContext(wmsParameters.Width.Value, wmsParameters.Height.Value, strBBOX, 4326, out renderer, out resolutions);
    // Add buffer for clicked pixel
    int pixelOffset = 5;
    double xmin = (wmsParameters.PixelX - pixelOffset + renderer.GetResolution()) * renderer.GetScaleDenominator();
    // Subtracting from the screen distance flips the pixel row, so a larger PixelY gives a smaller
    // y; that is why ymin uses PixelY plus the offset.
    double ymin = (renderer.GetScreenDistance() - (wmsParameters.PixelY + pixelOffset)) * renderer.GetScaleFactor();
    double xmax = (wmsParameters.PixelX + pixelOffset + renderer.GetResolution()) * renderer.GetScaleDenominator();
    double ymax = (renderer.GetScreenDistance() - (wmsParameters.PixelY - pixelOffset)) * renderer.GetScaleFactor();
    // NaN corners are clamped to 0 so that the transform and the envelope receive numbers.
    if (double.IsNaN(xmin)) {
      xmin = 0;
    }
    if (double.IsNaN(ymin)) {
      ymin = 0;
    }
    if (double.IsNaN(xmax)) {
      xmax = 0;
    }
    if (double.IsNaN(ymax)) {
      ymax = 0;
    }
    // Uses the same two systems as BuildCapabilitiesXml, but with source and target swapped.
    CoordinateTransformation coordinateTransformation = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(7210), StringResources.GetString2(6338)
    );
    CoordinateTransformFactory.TransformPoint(ref xmin, ref ymin, coordinateTransformation,false);
    CoordinateTransformFactory.TransformPoint(ref xmax, ref ymax, coordinateTransformation,false);
    string result = "";
    // The NetTopologySuite Envelope constructor takes x1, x2, y1, y2, so both x values come before
    // the y values.
    var envelope = new NetTopologySuite.Geometries.Envelope(xmin, xmax, ymin, ymax);
    // Layers are searched in order; the first layer with any hit wins, and only its first row
    // fills the popup.
    foreach (LayerConfig layerConfig in layerConfigs) {
      Popup popup = catalogManager.GetPopup(layerConfig.Id);
       using (SessionProvider wmsRepository = new SessionProvider()) {
ISession session = wmsRepository.OpenCatalogSession(layerConfig);
    
    ICriteria criteria = wmsRepository.CreateLayerCriteria(layerConfig, session);
    // Restricts the rows to those whose layer geometry field intersects the envelope, using SRID
    // 102100 as given.
    criteria.Add(SpatialRestrictions.Filter(layerConfig.GeoField, envelope, 102100));
      var x = criteria.List();
      if (x.Count > 0) {
        // Each result row is cast to Hashtable so that the popup placeholders can be looked up by
        // field name; returning here still disposes the session provider.
        result = featureLayerEditor.ReplacePopupPlaceholders(popup.PopupContent, (Hashtable)x[0]);
        return result;
      }
      }
    }
    // Returns an empty string when no layer has a hit or the layer list is empty.
    return result;
      }
#pragma warning restore
     

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal MemoryStream BuildCapabilitiesXml(string service_name, string service_path, string base_url) {
    var serializer = new XmlSerializer(typeof (WMS_Capabilities), "http://www.opengis.net/wms");
    // The template is read from the site root through HttpContext.Current, so this method works
    // only during a web request.
    var stream = new FileStream(Path.Combine(HttpContext.Current.Server.MapPath("~/"), "Ogc_wms_capabilities110.xml"), FileMode.Open, FileAccess.Read);
    var capabilities = (WMS_Capabilities)serializer.Deserialize(stream);
    stream.Close();
    // Appends "?" so that clients can add query parameters directly to the advertised address.
    WmsCapabilities(capabilities, base_url + "?");
    var list = new List<Layer>();
    ServiceConfig esConfig = ServiceLayerHelpers.GetServiceConfig(service_name, service_path, StringResources.GetString2(12532));
    // Transforms in the opposite direction to the one used in GetFeatureInfoHtml.
    CoordinateTransformation coordinateTransformation = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210)
    );
    foreach (LayerConfig layerConfig in esConfig.LayerConfigs) {
      var layer = new Layer();
      // Marks each layer as queryable, which advertises GetFeatureInfo for it.
      layer.Queryable = 1;
      layer.Name = layerConfig.Name;
      layer.Title = service_name + StringResources.GetString2(32786) + layerConfig.Name;
      // Lists the same two CRS identifiers that PrepareRequestParameters accepts.
      layer.CRSList.Add("CRS:84");
      layer.CRSList.Add("urn:ogc:def:crs:EPSG::41001");
      BoundingBox boundingBox;
      layer.EX_GeographicBoundingBox = GetEx_GeographicBoundingBox(coordinateTransformation, layerConfig.Extent, out boundingBox);
      layer.BoundingBoxList = new List<BoundingBox> {
        boundingBox
      };
      layer.DimensionList = new List<Dimension> {
        new Dimension { Name = "FORMAT", Units = "image/png" }
      };
      list.Add(layer);
    }
    // Modify layer for list
    capabilities.Capability.Layer.LayerList = list;
    // Modify for service layer
    BoundingBox serviceBoundingBox;
    // Sets the root layer's extent from the service's full extent rather than from any single
    // layer.
    capabilities.Capability.Layer.EX_GeographicBoundingBox = GetEx_GeographicBoundingBox(coordinateTransformation, esConfig.FullExtent, out serviceBoundingBox);
    capabilities.Capability.Layer.BoundingBoxList = new List<BoundingBox> {
      serviceBoundingBox
    };
    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
    ns.Add("ms", "http://www.mapserver.gis.umn.edu/mapserver");
    // The empty prefix makes the WMS namespace the default namespace in the output.
    ns.Add("", "http://www.opengis.net/wms");
    ns.Add("xlink", "http://www.w3.org/1999/xlink");
    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
    var xmlSerializer = new XmlSerializer(typeof (WMS_Capabilities), "http://www.opengis.net/wms");
    var xmlStream = new MemoryStream();
    xmlSerializer.Serialize(xmlStream, capabilities, ns);
    // The stream is returned positioned at its end, just after the serialized bytes.
    return xmlStream;
      }
#pragma warning restore
     

    [MethodImpl(MethodImplOptions.NoInlining)]
    private GeospatialServices.Ogc.Wms.EX_GeographicBoundingBox GetEx_GeographicBoundingBox(CoordinateTransformation coordinate, CydeTia.Models.Envelope e, out BoundingBox boundingBox) {
    double xmin = e.xmin;
    double xmax = e.xmax;
    double ymin = e.ymin;
    double ymax = e.ymax;
    CoordinateTransformFactory.TransformPoint(ref xmin, ref ymin, coordinate,true);
    CoordinateTransformFactory.TransformPoint(ref xmax, ref ymax, coordinate,true);
    // Rounds each corner to whole degrees away from zero, so 12.5 becomes 13, -12.5 becomes -13
    // and 12.4 becomes 12; rounding can shrink or grow the box.
    var ex_GeographicBoundingBox = new GeospatialServices.Ogc.Wms.EX_GeographicBoundingBox {
      WestBoundLongitude = Math.Round(xmin, MidpointRounding.AwayFromZero),
      EastBoundLongitude = Math.Round(xmax, MidpointRounding.AwayFromZero),
      SouthBoundLatitude = Math.Round(ymin, MidpointRounding.AwayFromZero),
      NorthBoundLatitude = Math.Round(ymax, MidpointRounding.AwayFromZero)
    };
    // Passes the values in south, west, north, east order, the same latitude-first order that
    // PrepareRequestParameters builds.
    boundingBox = new BoundingBox("CRS:84", (decimal)ex_GeographicBoundingBox.SouthBoundLatitude, (decimal)ex_GeographicBoundingBox.WestBoundLongitude, (decimal)ex_GeographicBoundingBox.NorthBoundLatitude, (decimal)ex_GeographicBoundingBox.EastBoundLongitude);
    return ex_GeographicBoundingBox;
      }
#pragma warning restore
     

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void WmsCapabilities(WMS_Capabilities capabilities, string baseUrl) {
    // One OnlineResource instance serves both GET and POST.
    OnlineResource onlineResource = new OnlineResource {
      Type = "simple",
      Href = baseUrl
    };
    List<DCPType> dcpTypeList = new List<DCPType> {
      new DCPType {
        HTTP = new HTTP {
          Get = new Get {
            OnlineResource = onlineResource
          },
          Post = new Post {
            OnlineResource = onlineResource
          }
        }
      }
    };
    // The chained assignment makes all three operations share one list instance, so a change to
    // one changes all of them.
    capabilities.Capability.Request.GetCapabilities.DCPTypeList = capabilities.Capability.Request.GetMap.DCPTypeList = capabilities.Capability.Request.GetFeatureInfo.DCPTypeList = dcpTypeList;
      }
#pragma warning restore
  }
}
