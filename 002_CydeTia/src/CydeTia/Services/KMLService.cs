/*
 * Produces KML output in two ways. GenerateKmz wraps a NetworkLink named from the request in a Kml
 * root, serializes it to UTF-8 XML, parses that back as a KmlFile and packs it into KMZ bytes.
 * RenderKmzWithLegend turns query features into styled placemarks carrying every attribute, an
 * optional popup description and geometry reprojected from EPSG:3857 to EPSG:4326. It then zips
 * those placemarks with one PNG legend image per legend entry.
 */
using SharpKml.Dom;
using SharpKml.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SM = SharpKml.Dom;
using Microsoft.AspNet.Identity;
using System.Web;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using System.Security.Claims;
using CydeTia.Models;
using CydeTia.Configs;
using CydeTia.Helpers;
using OGR = OSGeo.OGR;
using OSR = OSGeo.OSR;
using CydeTia.Models.RequestModel;
using CydeTia.Models.AdminViewModels;

namespace KmlExport
{
    internal class KmlExporter
    {
        private TemplateFormatter _translationSvc = new TemplateFormatter();
        private LayerService _layerSvc = new LayerService();

        internal byte[] GenerateKmz(string tenant, string application, string layerName, GenerateKmlRequest request)
        {

            var kml = GenerateKML(tenant, application, layerName, request);
            return WriteToByteStream(kml);
        }

        /// <summary>
        /// Every attribute key must be present in aliases, since the Dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        internal object RenderKmzWithLegend(QueryParameters queryParams, LayerConfig layerConfig, List<CydeTia.Models.Feature> features, Dictionary<string, string> aliases)
        {
            var document = new Document();
            var rendererHelper = new RendererHelper();
            var renderInfo = rendererHelper.GetRenderInfo(layerConfig);
            var renderFieldName = renderInfo.GetRenderFieldName();

            // Built once and reused for every feature's geometry.
            var outTrans = CoordinateTransformFactory.CreateTransform("EPSG:3857", "EPSG:4326");

            var popup = _layerSvc.GetPopupByLayerId(layerConfig.Id);

            foreach (var feature in features)
            {

                Placemark placemark = new Placemark();
                placemark.Name = feature.attributes[layerConfig.DisplayField]?.ToString() ?? "";

                // A description is written only when the popup has a type other than none and
                // non-empty content; placeholders are filled from the feature's attributes.
                if (popup.PopupType != null && popup.PopupType != PopupType.esriServerHTMLPopupTypeNone && !String.IsNullOrEmpty(popup.PopupContent))
                {
                    placemark.Description = new Description() { Text = _translationSvc.ModifyHtml(popup.PopupContent, feature.attributes) };
                }



                placemark.ExtendedData = new ExtendedData();
                object renderFieldValue = null;
                if (!String.IsNullOrEmpty(renderFieldName))
                {
                    // A failed lookup falls back to an empty string, and an unset render field
                    // leaves the value null; either way GetSymbolInfo still picks a symbol.
                    try
                    {
                        renderFieldValue = feature.attributes[renderFieldName];
                    }
                    catch (Exception)
                    {
                        renderFieldValue = string.Empty;
                    }
                }
                var symbolInfo = renderInfo.GetSymbolInfo(renderFieldValue);
                // Each placemark carries its own style built from the symbol chosen for its render
                // value.
                placemark.AddStyle(KmlStyleHelper.CreateKmlStyle(symbolInfo));

                foreach (DictionaryEntry attr in feature.attributes)
                {
                    placemark.ExtendedData.AddData(new Data()
                    {
                        Name = attr.Key.ToString(),
                        DisplayName = aliases[attr.Key.ToString()],
                        Value = attr.Value?.ToString()

                    });
                }

                //Transform the geometry to 4326
                if (queryParams.returnGeometry)
                {
                    var geomsAgainst = GeometryWriterFactory.GetSerializerFromGeom(feature.geometry);
                    placemark.Geometry = geomsAgainst.GetGeom(feature.geometry, outTrans);

                }

                document.AddFeature(placemark);

            }
            Dictionary<string, byte[]> legend = new Dictionary<string, byte[]>();
            foreach (LegendItem item in renderInfo.GetLegend())
            {
                // Keys are label plus ".png". Two entries with the same label make Add throw, and
                // imageData that is not Base64 makes FromBase64String throw.
                legend.Add(item.label + ".png", Convert.FromBase64String(item.imageData));
            }

            return KmlStyleHelper.KmzZipFile(document, legend);
        }

        private Kml GenerateKML(string tenant, string application, string layerId, GenerateKmlRequest request)
        {
            // The service config only supplies the snippet text; the link's name comes from the
            // request.
            var serviceConfig = ServiceConfigProvider.GetService(tenant, application, layerId);
            var networkLink = new SM.NetworkLink
            {
                Name = request.docName,
                Open = true,
                Snippet = new SM.Snippet
                {
                    Text = serviceConfig.Name
                }
            };
            
            return new Kml
            {
                Feature = networkLink
            };
            
        }
        private byte[] WriteToByteStream(Kml kml)
        {
            // Round trip: the Kml object is serialized to an XML stream, parsed into a KmlFile and
            // wrapped as a KMZ archive.
            var file = KmzFile.Create(KmlFile.Load(this.SerializeKMLRequest(kml)));

            using (var memoryStream = new MemoryStream())
            {
                file.Save(memoryStream); // Destination stream here too!
                // ToArray copies the whole buffer whatever the stream position is after saving.
                return memoryStream.ToArray();
            }
        }
        private MemoryStream SerializeKMLRequest(SM.Kml model)
        {
            var serlizer = new SharpKml.Base.Serializer();

            serlizer.Serialize(model);
            // A stream built from a byte array starts at position 0, so it can be read at once
            // without rewinding.
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(serlizer.Xml));

            return stream;
        }
    }
}
