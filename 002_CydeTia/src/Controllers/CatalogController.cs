/*
 * Serves the catalog of hosted services as a tree of REST-style URLs: the folder list, one
 * service, its layer list and one layer. Each action resolves the route values against the host
 * configuration or the service lookup helpers. It answers 404 or an access-denied response when
 * they do not match or need authorization, and otherwise renders JSON when responseFormat contains
 * "json" or an HTML view. JSON for the service and layer routes can be wrapped in a checked
 * JavaScript callback, and one service format returns a KMZ file built by the exporter field.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using CydeTia.Configs;
using CydeTia.Filters;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.CatalogViewModels;
using CydeTia.Publishing;
using Newtonsoft.Json;
using System.Collections.Generic;
using ServerHelper = CydeTia.Core.ServerHelper;
using Hosting;
using KmlExport;
using ServiceLayerManagement;

namespace CydeTia.Controllers
{
    [RoutePrefix("cydetia/rest/services")]
    [CatalogAuthorize]
    public class CatalogController : Controller
    {
        /// <summary>
        /// Created by the constructor for each controller instance and used only by the KMZ branch
        /// of FeatureOrMapServer.
        /// </summary>
        private KmlExporter _kmlExporter;

        /// <summary>
        /// Both the site root and the bare route prefix land here, and the empty folder name
        /// selects the top level of the catalog.
        /// </summary>
        [RequestHeaderFilter]
        [Route("~/")]
        [Route]
        public object Index(Format parameter)
        {
            return Folder(string.Empty, parameter);
        }

        [RequestHeaderFilter]
        [Route("{folder}")]
        public object Folder(string folder, Format parameter)
        {
            var catalog = CatalogHelper.GetCatalog(folder);

            if (!string.IsNullOrEmpty(folder))
            {
                // Folder names match case-insensitively through ToLower on both sides, so "Roads"
                // in the URL finds a configured folder named "roads". An unknown name ends the
                // request with 404 before any view or JSON is produced.
                var isParentFolderExist = HostConfigLoader.GetHostConfig().Folders.Where(f => f.Name.ToLower() == folder.ToLower()).Count() > 0;

                if (!isParentFolderExist)
                {
                    throw new HttpException(404, "The folder is not found.");
                }
            }

            // Uses the same case-insensitive match on each service's folder. At the top level
            // folder is empty, so only services whose Folder is an empty string are listed.
            var serviceConfigs = HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.Folder.ToLower() == folder.ToLower()).ToList();

            if (!string.IsNullOrEmpty(folder))
            {
                // the breadcrumb (MvcSiteMapProvider nodes, not served): titles from the folder down to this page
                ViewBag.Breadcrumb = new[] { folder };
            }

            // Any format containing "json" in any case selects JSON, and anything else, including
            // no format, falls back to the Index view.
            if (!string.IsNullOrEmpty(parameter.responseFormat) && parameter.responseFormat.ToLower().Contains("json"))
            {
                return Content(JsonConvert.SerializeObject(catalog, ServiceMapper.GetJsonFormatting(parameter.responseFormat)), "application/json");
            }
            else
            {
                return View("Index", new CatalogViewModel
                {
                    Catalog = catalog,
                    ParentFolder = folder,
                    ServiceConfigs = serviceConfigs
                });
            }
        }

        /// <summary>
        /// Turns JSON into a JSONP-style script when a callback name is supplied and returns the
        /// text unchanged otherwise. The name must be a dotted JavaScript identifier path such as
        /// "app.onData". Anything else, for example "alert(1)", is rejected with 400 before it
        /// reaches the output.
        /// </summary>
        private static string ApplyCallback(Format parameter, string serializeObject)
        {
            if (!string.IsNullOrEmpty(parameter.callback))
            {
                if (!Regex.IsMatch(parameter.callback, @"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$"))
                {
                    throw new HttpException(400, "The callback is not valid.");
                }

                // Doubled braces are literal braces in string.Format, so callback "cb" with text
                // {"a":1} gives: if (typeof cb == 'function') { cb({"a":1}); }
                serializeObject = string.Format("if (typeof {0} == 'function') {{ {0}({1}); }}", parameter.callback, serializeObject);
            }

            return serializeObject;
        }

        [RequestHeaderFilter]
        [Route("{folder}/{serviceName}/{serverType}/Layers")]
        public object Layers(string folder, string serviceName, string serverType, Format parameter)
        {
            ViewBag.Breadcrumb = new[] { folder, serverType, "Layers" };

            // serverType is validated first, and then the service is looked up by all three route
            // values. A service that requires authorization stops the request at AccessDenied.
            ServerHelper.CheckServerType(serverType);
            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, serverType);

            if (ServiceLayerHelpers.AuthNeeded(serviceConfig))
            {
                return AccessDenied();
            }
            // Each layer config is mapped to layer info for this serverType. Select is lazy, so
            // the mapping runs when the serializer or the view enumerates it.
            var serviceLayersInfo = ServiceLayerHelpers.GetServiceConfig(folder, serviceName, serverType).LayerConfigs.Select(l => ServiceMapper.ToFeatureLayerInfo(l, serverType));

            if (!string.IsNullOrEmpty(parameter.responseFormat) && parameter.responseFormat.ToLower().Contains("json"))
            {
                // The layers are wrapped in LayerLegendResult before serialization, and the JSON
                // may then be wrapped in a callback.
                var text = JsonConvert.SerializeObject(new LayerLegendResult<IEnumerable<FeatureLayerInfo>>(serviceLayersInfo), ServiceMapper.GetJsonFormatting(parameter.responseFormat));
                return Content(ApplyCallback(parameter, text), "application/json");
            }
            else
            {
                return View(serviceLayersInfo);
            }
        }

        [RequestHeaderFilter]
        [Route("{folder}/{serviceName}/{serverType}")]
        public object FeatureOrMapServer(string folder, string serviceName, string serverType, Format parameter)
        {
            ViewBag.Breadcrumb = new[] { folder, serverType };

            ServerHelper.CheckServerType(serverType);
            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, serverType);

            if (ServiceLayerHelpers.AuthNeeded(serviceConfig))
            {
                return AccessDenied();
            }

            var serviceInfo = ServiceMapper.ToServiceBase(serviceConfig);

            // A format with "json" anywhere in it, in any case, gives JSON, and exactly "cre" in
            // any case gives a KMZ download named after the service with a .cre extension. Any
            // other value, or none, renders the service view.
            if (!string.IsNullOrEmpty(parameter.responseFormat))
            {
                if (parameter.responseFormat.ToLower().Contains("json"))
                {
                    var text = JsonConvert.SerializeObject(serviceInfo, ServiceMapper.GetJsonFormatting(parameter.responseFormat));
                    text = ApplyCallback(parameter, text);
                    return Content(text, "application/json");
                }
                else if (parameter.responseFormat.ToLower() == "cre")
                {
                    // The exporter gets the request URL along with the folder and the mapped
                    // service info, and its stream is copied into a byte array for the file
                    // result.
                    var memoryStream = _kmlExporter.ExportKmz(folder, serviceInfo, Request.Url);
                    return File(memoryStream.ToArray(), "application/vnd.google-earth.kmz", serviceName + ".cre");
                }
            }

            return View(new ServiceViewModel
            {
                ServiceBase = serviceInfo,
                ParentFolder = folder
            });
        }

        /// <summary>
        /// The /Legend route maps to this same action, so it returns the same layer info as the
        /// plain layer route.
        /// </summary>
        [RequestHeaderFilter]
        [Route("{folder}/{serviceName}/{serverType}/{layer:int}")]
        [Route("{folder}/{serviceName}/{serverType}/{layer:int}/Legend")]
        public object Layer(string folder, string serviceName, string serverType, int layer, Format parameter)
        {
            // The third breadcrumb slot stays null until the layer name is known below.
            ViewBag.Breadcrumb = new[] { folder, serverType, null };

            ServerHelper.CheckServerType(serverType);
            // The lowercased serverType is what the service lookup and the layer mapping receive.
            serverType = serverType.ToLower();
            ServerHelper.CheckServerType(serverType);

            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, serverType);
            if (ServiceLayerHelpers.AuthNeeded(serviceConfig))
            {
                return AccessDenied();
            }

            LayerConfig layerConfig = null;

            try
            {
                // layer is a position in the service's LayerConfigs list. Any exception from this
                // lookup becomes 404, for example index 3 on a three-layer service or a negative
                // index.
                layerConfig = serviceConfig.LayerConfigs[layer];
            }
            catch
            {
                throw new HttpException(404, "The layer is not found.");
            }

            var featureLayerInfo = ServiceMapper.ToFeatureLayerInfo(layerConfig, serverType);

            // Fills the slot reserved above now that the layer is known to exist.
            ViewBag.Breadcrumb[2] = layerConfig.Name;

            if (!string.IsNullOrEmpty(parameter.responseFormat) && parameter.responseFormat.ToLower().Contains("json"))
            {
                string text = JsonConvert.SerializeObject(featureLayerInfo, ServiceMapper.GetJsonFormatting(parameter.responseFormat));
                text = ApplyCallback(parameter, text);
                return Content(text, "application/json");
            }
            else
            {
                return View(featureLayerInfo);
            }
        }

        /// <summary>
        /// A request that already sent an Authorization header gets the plain text "Access denied"
        /// with the status left unchanged. A request without credentials gets status 401 and an
        /// empty body, because MVC turns a null action result into an empty result.
        /// </summary>
        private object AccessDenied()
        {
            if (Request.Headers["Authorization"] != null)
            {
                return "Access denied";
            }
            else
            {
                Response.StatusCode = 401;
                return null;
            }
        }

        public CatalogController()
        {
            _kmlExporter = new KmlExporter();
        }
    }
}
