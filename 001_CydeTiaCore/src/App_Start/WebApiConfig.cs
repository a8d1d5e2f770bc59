/*
 * Sets up the Web API pipeline at startup: CORS from the stored origin domains, multipart form
 * formatting, attribute routes, gzip and deflate response compression, Elmah exception logging,
 * and an OData route with query filtering. Register is the entry point; it applies CORS first and
 * the OData route last.
 */
using CydeTia.OData;
using CydeTia.Services;
using System.Linq;
using System.Net.Http.Extensions.Compression.Core.Compressors;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Http.ExceptionHandling;
using Microsoft.AspNet.OData.Extensions;
using Elmah.Contrib.WebApi;
using Microsoft.AspNet.WebApi.Extensions.Compression.Server;
using WebApiFileUpload.Utils;

namespace CydeTia
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config) {
            ChangeCors(config);
            config.Formatters.Add(new FormMultipartEncodedMediaTypeFormatter());
            config.MapHttpAttributeRoutes();
            // Index 0 makes compression the first message handler in the list. It is added to
            // GlobalConfiguration rather than to the config argument.
            GlobalConfiguration.Configuration.MessageHandlers.Insert(0,
                new ServerCompressionHandler(new ICompressor[] { new GZipCompressor(), new DeflateCompressor() }));
            config.Services.Add(typeof (IExceptionLogger), new ElmahExceptionLogger());
            RegisterOData(config);
        }

        private static void RegisterOData(HttpConfiguration config) {
            DynamicModelHelper.CustomMapODataServiceRoute(config.Routes, "api/od",
                "api/od");
            config.AddODataQueryFilter();
        }

        public static void ChangeCors(HttpConfiguration config) {
            var adminService = new AdminService();
            // Allow only allowed urls to access resources
            var origins = "*";
            // If the domain lookup throws or returns nothing, origins stays "*" and any origin is
            // allowed. Otherwise the names are comma-joined, e.g. a.com and b.com give
            // "a.com,b.com".
            try {
                var domains = adminService.ListOriginDomains();
                if (domains.Count > 0) {
                    origins = string.Join(",", domains.Select(d => d.Name).ToList());
                }
            } catch {}
            // Headers and methods are left open; only origins are restricted.
            var cors = new EnableCorsAttribute(origins, "*", "*");
            config.EnableCors(cors);
        }
    }
}
