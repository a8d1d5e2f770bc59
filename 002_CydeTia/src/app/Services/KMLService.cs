/*
 * Produces KML and KMZ output for map layers and requests identity tokens. ExportKmz builds a Kml
 * root around a NetworkLink, serializes it to UTF-8 XML and packs that into a KMZ byte array.
 * BuildKmlDocument turns features into placemarks, each with a shared style per symbol, an
 * optional popup description, extended attribute data and optional transformed geometry; it then
 * packs them with legend images through KmlExporter. GenerateAcetateImageKmlOverlay wraps a single
 * tile image in a region-limited ground overlay. IdentityTokenClient posts to the token endpoint
 * at the server's base URL, using either client-credentials or password grants.
 */
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using NetTopologySuite.Geometries;
using Envelope = NetTopologySuite.Geometries.Envelope;
using CydeTia.Configs;
using System.Collections.Generic;
using System.Collections;
using CydeTia.Helpers;
using CydeTia.IdentityServer;
using CydeTia.Models;
using CydeTia.Models.RequestModel;
using CydeTia.Models.AdminViewModels;
using IdentityModel.Client;
using Admin.Layers;
using FeatureEditing;
using GeometryConversion;
using ServerHelper = CydeTia.Core.ServerHelper;
using KmlExport2;
using Localization;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Resources2;
using ServiceLayerManagement;
using UserAccountManagement;

namespace KmlExport3
{
    internal class KmlExportService
    {
        /// <summary>
        /// Created once per service instance and reused for every feature's popup text.
        /// </summary>
        private FeatureLayerEditor _popupHelper;
        private CatalogManager _catalogManager;

        public KmlExportService()
        {
            _popupHelper = new FeatureLayerEditor();
            _catalogManager = new CatalogManager();
        }

        internal byte[] ExportKmz(string cacheUrl, string cacheConnStr, string cacheConnStrParams, GenerateKmlRequest generateKmlRequest)
        {
            Kml kml = BuildKmlNetworkLink(cacheUrl, cacheConnStr, cacheConnStrParams, generateKmlRequest);
            return ToKmz(SerializeKml(kml));
        }

        /// <summary>
        /// The result is whatever KmlExporter.ExportKmz returns for the finished document plus
        /// legend images. Every attribute with a non-empty value must have a key in aliases, or the
        /// Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        internal object BuildKmlDocument(QueryParameters receivedParams, LayerConfig layer, List<CydeTia.Models.Feature> features, Dictionary<string,string> aliases)
        {
            Document doc = new Document();
            // Maps a cleaned legend name to its Style, so all features that share a symbol
            // reference one style element. The first feature that reaches a given key decides that
            // style.
            System.Collections.Hashtable stylesDictionary = new System.Collections.Hashtable();

            RendererHelper drawing = new RendererHelper();
            RenderInfo renderInfo = drawing.GetRenderInfo(layer);
            string renderField = renderInfo.GetRenderFieldName();
            OSGeo.OSR.CoordinateTransformation transformation = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));

            Popup popup = _catalogManager.GetPopup(layer.Id);

            foreach (var feature in features)
            {
                SharpKml.Dom.Placemark placemark = new SharpKml.Dom.Placemark();

                placemark.Name = feature.attributes[layer.DisplayField]?.ToString() ?? "";

                // A description is set only when the popup type is present, is not the none type,
                // and has content; its placeholders are filled from the feature's attributes.
                if (popup.PopupType != null && popup.PopupType != PopupType.esriServerHTMLPopupTypeNone && !string.IsNullOrEmpty(popup.PopupContent))
                {
                    placemark.Description = new SharpKml.Dom.Description { Text = _popupHelper.ReplacePopupPlaceholders(popup.PopupContent, feature.attributes) };
                }
                placemark.ExtendedData = new SharpKml.Dom.ExtendedData();

                // get the symbol
                object value = null;
                if (!string.IsNullOrEmpty(renderField))
                {
                    // If reading the render field throws, an empty string is passed to
                    // GetSymbolInfo in place of the value.
                    try
                    {
                        value = feature.attributes[renderField];
                    }
                    catch
                    {
                        value = string.Empty;
                    }
                }
                SymbolInfo symbolInfo = renderInfo.GetSymbolInfo(value);
                // The style key is the legend name with two resource substrings removed, and the
                // same key serves as the style Id.
                string styleKey = symbolInfo.LegendName.Replace(StringResources.GetString2(8898), "").Replace(StringResources.GetString2(8298), "");
                if (!stylesDictionary.ContainsKey(styleKey))
                {
                    Style style = KmlExporter.CreateStyle(symbolInfo);
                    style.Id = styleKey;
                    doc.AddStyle(style);
                    stylesDictionary.Add(styleKey, style);
                }

                // The StyleUrl is a relative URI made of a resource prefix plus the style key,
                // pointing at the style added to the document above.
                placemark.StyleUrl = new Uri(StringResources.GetString2(11778) + styleKey, UriKind.Relative);

                // set feature attributes
                foreach (DictionaryEntry kv in feature.attributes)
                {
                    // Attributes whose value is null or whose text is empty are left out of
                    // ExtendedData, so their aliases are never looked up.
                    if (kv.Value != null && kv.Value.ToString() != string.Empty)
                    {
                        placemark.ExtendedData.AddData(new SharpKml.Dom.Data()
                        {
                            Name = kv.Key.ToString(),
                            DisplayName = aliases[kv.Key.ToString()],
                            Value = kv.Value?.ToString()
                        });
                    }
                }

                // Geometry is written only when the request asks for it. The converter is chosen
                // from the feature's geometry, and its coordinates are reprojected with the
                // transformation created before the loop.
                if (receivedParams.returnGeometry)
                {
                    var converter = GeometryTypeHelper.GetConverter((GeometryBase)feature.geometry);
                    placemark.Geometry = converter.ToKmlGeometry((GeometryBase)feature.geometry, transformation);
                }
                doc.AddFeature(placemark);
            }

            // add legend information
            Dictionary<string, byte[]> legend = new Dictionary<string, byte[]>();
            // Each legend image is stored under its label plus a resource suffix. Duplicate labels
            // make Dictionary.Add throw, and image data that is not valid base64 makes
            // FromBase64String throw.
            foreach (LegendItem li in renderInfo.GetLegend())
            {
                legend.Add(li.label + StringResources.GetString2(13110), Convert.FromBase64String(li.imageData));
            }


            return KmlExporter.ExportKmz(doc, legend);
        }

        internal byte[] GenerateAcetateImageKmlOverlay(byte[] imageData, Envelope extent, int column, int row, int level, ServiceConfig service)
        {
            return BuildImageOverlayKmz(imageData, extent, column, row, level, service);
        }

        #region Private Methods

        private byte[] BuildImageOverlayKmz(byte[] imageData, Envelope extent, int column, int row, int level, ServiceConfig service)
        {
            Document doc = new Document();

            OSGeo.OSR.CoordinateTransformation transformation = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));
            double minX = extent.MinX;
            double minY = extent.MinY;
            double maxX = extent.MaxX;
            double maxY = extent.MaxY;

            // Both corners are reprojected in place before they define the LatLonAltBox below; the
            // true flag differs from the one used in CommonMapImageService.
            CoordinateTransformFactory.TransformPoint(ref minX, ref minY, transformation, true);
            CoordinateTransformFactory.TransformPoint(ref maxX, ref maxY, transformation, true);

            var region = new SharpKml.Dom.Region();
            // In KML, a MaximumPixels of -1 means no upper limit, so the overlay shows once the
            // region covers at least 128 pixels on screen.
            region.LevelOfDetail = new Lod
            {
                MinimumPixels = 128,
                MaximumPixels = -1
            };

            region.LatLonAltBox = new LatLonAltBox
            {
                North = maxY,
                South = minY,
                East = maxX,
                West = minX,
            };

            doc.Region = region;
            var groundOverlay = new GroundOverlay
            {
                DrawOrder = 5,
            };

            // The same formatted name is used for the icon Href and as the key of the packaged
            // file, which ties the overlay to the image inside the KMZ.
            string imageName = string.Format(StringResources.GetString2(13122), level, column, row);

            groundOverlay.Icon = new SharpKml.Dom.Icon
            {
                Href = new Uri(imageName, UriKind.Relative)
            };

            doc.AddFeature(groundOverlay);

            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            files.Add(imageName, imageData);

            return KmlExporter.ExportKmz(doc, files);
        }

        /// <summary>
        /// The KML stream is parsed back into a KmlFile and wrapped as a KMZ, which is saved to a
        /// fresh MemoryStream whose bytes are returned.
        /// </summary>
        private byte[] ToKmz(MemoryStream kmlStream)
        {
            var file = KmzFile.Create(KmlFile.Load(kmlStream));
            using (var output = new MemoryStream())
            {
                file.Save(output);
                return output.ToArray();
            }

        }

        private MemoryStream SerializeKml(Kml kml)
        {
            var serializer = new Serializer();
            serializer.Serialize(kml);
            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }

        /// <summary>
        /// Only the name, open flag and snippet are set on the link; the service config is used
        /// just for its Name.
        /// </summary>
        private Kml BuildKmlNetworkLink(string cacheUrl, string cacheConnStr, string cacheConnStrParams, GenerateKmlRequest generateKmlRequest)
        {
            ServiceConfig svc = ServiceLayerHelpers.GetServiceConfig(cacheUrl, cacheConnStr, cacheConnStrParams);
            var networkLink = new NetworkLink()
            {
                Name = generateKmlRequest.docName,
                Open = true,
                Snippet = new Snippet { Text = svc.Name },
            };

            return new Kml() { Feature = networkLink };
        }

        #endregion
    }
}

namespace IdentityAuth
{
    internal class IdentityTokenClient
    {
        private ApplicationUserManager userManager;
        private UserAccountService userAccountService;

        /// <summary>
        /// Needs HttpContext.Current with an OWIN context, so instances can only be built while a
        /// web request is being handled.
        /// </summary>
        public IdentityTokenClient()
        {
            IOwinContext context = HttpContext.Current.GetOwinContext();
            userManager = context.GetUserManager<ApplicationUserManager>();
            userAccountService = new UserAccountService();
        }

        internal TokenResponse RequestClientToken(string clientId, string clientSecret)
        {
            // Blocks on the async call through Result. Each call builds a new HttpClient, and the
            // client secret travels in the Authorization header.
            return new TokenClient(new System.Net.Http.HttpClient(), new TokenClientOptions { Address = ServerHelper.GetBaseUrl() + StringResources.GetString2(13156), ClientId = clientId, ClientSecret = clientSecret, ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader })
                .RequestClientCredentialsTokenAsync(StringResources.GetString2(6058)).Result;
        }

        /// <summary>
        /// The value sent as the password starts out as pw. For users flagged IsAzureAD, it is
        /// replaced with a value derived from the lowercased username, but only when
        /// ValidateCredentialsAsync completes without throwing. Any exception from that check is
        /// swallowed and pw is kept.
        /// </summary>
        internal async Task<TokenResponse> RequestTokenAsync(string un, string pw)
        {
            string audience;
            var user = await this.userManager.FindByNameAsync(un);
            audience = pw;

            if (user != null && user.IsAzureAD)
            {
                try
                {
                    await this.userAccountService.ValidateCredentialsAsync(un, pw);

                    audience = un.ToLower().Replace(StringResources.GetString2(61298), ResourceStrings.SharedText);
                }
                catch
                {
                }
            }

            return await new TokenClient(new System.Net.Http.HttpClient(), new TokenClientOptions { Address = ServerHelper.GetBaseUrl() + StringResources.GetString2(13156), ClientId = StringResources.GetString2(6142), ClientSecret = StringResources.GetString2(6158), ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader })
                .RequestPasswordTokenAsync(un, audience, StringResources.GetString2(6058));
        }
    }
}
