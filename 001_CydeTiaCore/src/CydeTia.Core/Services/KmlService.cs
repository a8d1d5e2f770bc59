/*
 * Builds KML and KMZ output for map services: a KMZ wrapping a network link for a service, a KMZ
 * of styled placemarks for queried features, and a KMZ holding a single ground overlay image.
 * Feature export looks up the layer's renderer and popup, gives each placemark a shared style
 * keyed by its legend name, and copies its non-empty attributes as extended data. When asked, it
 * also adds the placemark's geometry, reprojected from EPSG:3857 to EPSG:4283. The placemark and
 * overlay paths hand a Document plus extra files to KmlHelper.ConvertToKmz. The network-link path
 * instead serializes a Kml object to UTF-8 XML, reloads it and zips it with SharpKml's KmzFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using GeometryCore.Mapping;
using KmlExport;
using OSGeo.OSR;
using SharpKml.Base;
using SharpKml.Dom;
using Icon = SharpKml.Dom.Icon;
using SharpKml.Engine;
using Style = SharpKml.Dom.Style;
using Feature = CydeTia.Models.Feature;

namespace CydeTia.Services
{
    public class KmlService
    {
        /// <summary>
        /// Both services are created in the parameterless constructor; the feature service fills
        /// popup HTML and the admin service supplies a layer's popup settings.
        /// </summary>
        private readonly FeatureService _featureService;
        private readonly AdminService _adminService;

        /// <summary>
        /// Serializes the network-link KML built by GenerateKml, reparses it and zips it, returning
        /// the bytes of a KMZ archive.
        /// </summary>
        public byte[] GenerateKmz(string folder, string serviceName, string serverType,
            GenerateKmlRequest generateKmlRequest)
        {
            var result = GenerateKml(folder , serviceName ,serverType, generateKmlRequest);
            return GenerateKmz(GenerateKmlStream(result));
        }

        /// <summary>
        /// Produces one placemark per feature in input order, then adds each legend image as a
        /// label.png file, and returns the KMZ from ConvertToKmz typed as object.
        /// </summary>
        internal object GetFeaturesAsKml(QueryParameters query, LayerConfig layerConfig,
            List<Feature> features, Dictionary<string,string> fieldAlias)
        {
            var document = new Document();
            var renders = new Hashtable();
            var rendererHelper = new RendererHelper();
            var renderInfo = rendererHelper.GetRenderInfo(layerConfig);
            var renderField = renderInfo.GetRenderFieldName();

            //prepare transform
            var trans = SpatialReferenceHelper.BuildTrans("EPSG:3857", "EPSG:4283");

            //prepare popup
            var popup = _adminService.GetPopup(layerConfig.Id);

            //build features
            foreach (var feature in features)
            {
                // A null display-field value gives an empty placemark name rather than a null one.
                var placemark = new Placemark
                {
                    Name = feature.attributes[layerConfig.DisplayField]?.ToString() ?? string.Empty
                };
                // A description is added only when the popup type is set, is not None, and has
                // non-empty content.
                if (popup.PopupType != null && popup.PopupType != PopupType.esriServerHTMLPopupTypeNone &&
                    !string.IsNullOrEmpty(popup.PopupContent))
                {
                    placemark.Description = new Description
                    {
                        Text = _featureService.ReplaceHtmlPopup(popup.PopupContent, feature.attributes)
                    };
                }
                placemark.ExtendedData = new ExtendedData();
                object value = null;
                // Without a render field the value stays null, so GetSymbolInfo receives null for
                // every feature; if reading the field throws, an empty string is used instead.
                if (!string.IsNullOrEmpty(renderField))
                {
                    try
                    {
                        value = feature.attributes[renderField];
                    }
                    catch
                    {
                        value = string.Empty;
                    }
                }

                var symbolInfo = renderInfo.GetSymbolInfo(value);
                var styleId = symbolInfo.LegendName;
                // Square brackets are stripped so the legend name can serve as a style id and URL
                // fragment, e.g. "[Roads]" becomes "Roads" and is referenced as "#Roads".
                styleId = styleId.Replace(@"[", string.Empty);
                styleId = styleId.Replace("]", string.Empty);
                // Each distinct style id is added to the document once; later features with the
                // same id only reference it through StyleUrl.
                if (!renders.ContainsKey(styleId))
                {
                    var style = KmlHelper.GetStyle(symbolInfo);
                    style.Id = styleId;
                    document.AddStyle(style);
                    renders.Add(styleId, style);
                }
                placemark.StyleUrl = new Uri("#" + styleId, UriKind.Relative);
                //build extended data
                foreach (DictionaryEntry valuePaire in feature.attributes)
                {
                    // Null and empty attribute values are skipped; every other key must exist in
                    // fieldAlias, otherwise the Dictionary indexer throws KeyNotFoundException.
                    if (valuePaire.Value != null && valuePaire.Value.ToString() != string.Empty)
                    {
                        placemark.ExtendedData.AddData(new Data()
                        {
                            Name = valuePaire.Key.ToString(),
                            DisplayName = fieldAlias[valuePaire.Key.ToString()],
                            Value = valuePaire.Value?.ToString()
                        });
                    }
                }
                // The geometry is cast to GeometryBase, converted by the handler chosen for its
                // type and reprojected with the shared transform; without returnGeometry the
                // placemark carries no geometry.
                if (query.returnGeometry)
                {
                    var converter = GeometryTypeMapper.GetHandler((GeometryBase)feature.geometry);
                    placemark.Geometry = converter.ToKmlGeometry((GeometryBase)feature.geometry, trans);
                }
                document.AddFeature(placemark);
            }
            var legendItems = new Dictionary<string, byte[]>();
            // Legend images arrive as base64 and are decoded into files named after their label;
            // two legend entries with the same label make Dictionary.Add throw.
            foreach (var legendItem in renderInfo.GetLegend())
            {
                legendItems.Add(legendItem.label + ".png", Convert.FromBase64String(legendItem.imageData));
            }
            return KmlHelper.ConvertToKmz(document, legendItems);
        }

        internal byte[] GenerateKmlGroundOverlayKmz(byte[] bytes, NetTopologySuite.Geometries.Envelope envelope, int width, int height,
            int wkid, ServiceConfig serviceConfig)
        {
            return GenerateKmlGroundOverlay(bytes, envelope, width, height, wkid);
        }

        /// <summary>
        /// Reads the service config by folder, name and type. It then wraps a network link in a Kml
        /// root: the link is named by the request's docName, starts open, and shows the service
        /// name as its snippet.
        /// </summary>
        private Kml GenerateKml(string folder, string serviceName, string serverType,
             GenerateKmlRequest generateKmlRequest)
        {
            var serviceConfig = MetaDataConfigHelper.GetServerConfig(folder, serviceName, serverType);
            var networkLink = new NetworkLink()
            {
                Name = generateKmlRequest.docName,
                Open = true,
                Snippet = new Snippet()
                {
                    Text = serviceConfig.Name
                }
            };
            return new Kml() { Feature = networkLink };
        }

        /// <summary>
        /// Each KmlService creates and owns its own AdminService and FeatureService instances.
        /// </summary>
        public KmlService()
        {
            _adminService = new AdminService();
            _featureService = new FeatureService();
        }

        #region Refactor

        /// <summary>
        /// gennerate kml ground overlay
        /// </summary>
        /// <param name="bytes">image bytes</param>
        /// <param name="envelope">box envlope</param>
        /// <param name="width">image width</param>
        /// <param name="height">image height</param>
        /// <param name="wkid">the spatial reference id used in the image path</param>
        /// <returns></returns>
        private byte[] GenerateKmlGroundOverlay(byte[] bytes, NetTopologySuite.Geometries.Envelope envelope, int width, int height,
            int wkid)
        {
            var kmlDoc = new Document();

            //transform envelope for region's latlon box
            var trans = SpatialReferenceHelper.BuildTrans("EPSG:3857", "EPSG:4283");
            var xmin = envelope.MinX;
            var ymin = envelope.MinY;
            var xmax = envelope.MaxX;
            var ymax = envelope.MaxY;
            // Both corners of the envelope are reprojected in place through the ref parameters, so
            // the original envelope is left unchanged.
            SpatialReferenceHelper.Transform(ref xmin, ref ymin, trans, true);
            SpatialReferenceHelper.Transform(ref xmax, ref ymax, trans, true);

            //generate region
            var region = new Region()
            {
                LevelOfDetail = new Lod() { MinimumPixels = 128, MaximumPixels = -1 }
            };
            var latlonBox = new LatLonAltBox
            {
                North = xmax,
                South = xmin,
                East = ymax,
                West = ymin
            };
            // The region's Lod makes the document active once it spans at least 128 screen pixels,
            // with -1 meaning no upper limit.
            region.LatLonAltBox = latlonBox;
            kmlDoc.Region = region;
            //prepare kml

            var overlay1 = new GroundOverlay
            {
                DrawOrder = 5
            };
            // The same relative path serves as the icon's Href and as the key of the packaged
            // file, so the overlay resolves to the image inside the KMZ; e.g. wkid 3857 and a 256
            // by 256 image give mapImages/kmlData3857/temp_files_256_256.png.
            var imageLocalPath =
                $@"mapImages/kmlData{wkid}/temp_files_{width}_{height}.png";

            var groundOverlay = overlay1;
            Icon icon1 = new Icon
            {
                Href = new Uri(imageLocalPath, UriKind.Relative)
            };

            var icon = icon1;
            groundOverlay.Icon = icon;
            kmlDoc.AddFeature(overlay1);
            var fileCollection = new Dictionary<string, byte[]>
            {
                {imageLocalPath, bytes}
            };
            return KmlHelper.ConvertToKmz(kmlDoc, fileCollection);
        }

        //zip into kmz
        private byte[] GenerateKmz(MemoryStream stream)
        {
            // KmzFile.Create needs a KmlFile, so the serialized text is parsed back first; the
            // archive is then written to a memory stream whose array is returned.
            var kml = KmlFile.Load(stream);
            var kmz = KmzFile.Create(kml);
            using (var memStream = new MemoryStream())
            {
                kmz.Save(memStream);
                return memStream.ToArray();
            }
        }

        //generate kml text based on a kml object
        private MemoryStream GenerateKmlStream(Kml kml)
        {
            var serializer = new Serializer();
            serializer.Serialize(kml);
            // The XML string is encoded as UTF-8 and wrapped in a new stream positioned at its
            // start, ready for KmlFile.Load.
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(serializer.Xml));
        }

        #endregion Refactor
    }
}
