using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;

using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Publishing;

using FeatureService.Query;

using ServerHelper = CydeTia.Core.ServerHelper;

using Hosting;

using Http.PlainText;

using Licensing3;

using Newtonsoft.Json;


using ServiceLayerManagement;

namespace CydeTia.Controllers
{
    /// <summary>
    /// Query and QueryRelatedRecords are reachable by GET with parameters bound from the URI and by
    /// POST with them bound from the body. Both verbs end in the same private helpers.
    /// </summary>
    public class QueryController : ApiController
    {
        #region Fields

        private readonly FeatureQueryService queryRepository;

        private readonly LicenseGate licenseGate;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryController"/> class.
        /// </summary>
        public QueryController()
        {
            this.queryRepository = new FeatureQueryService();
            this.licenseGate = new LicenseGate();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the query.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="serverType">
        ///     Type of the server.
        /// </param>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <param name="uriRequest">
        ///     The uri request.
        /// </param>
        /// <returns>
        ///     The <see cref="PlainTextResult" />.
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{id}/Query")]
        [HttpGet]
        public object Query(string folder, string serviceName, string serverType, int id, [FromUri] QueryParameters uriRequest)
        {
            return this.GetQuery(folder, serviceName, serverType, id, uriRequest);
        }

        /// <summary>
        /// Queries the related records.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="serverType">
        ///     Type of the server.
        /// </param>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <param name="uriRequest">
        /// The uri Request.
        /// </param>
        /// <returns>
        /// Object result
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{id}/QueryRelatedRecords")]
        [HttpGet]
        public object QueryRelatedRecords(string folder, string serviceName, string serverType, int id, [FromUri] QueryRelatedParameters uriRequest)
        {
            return this.GetQueryRelatedRecords(folder, serviceName, serverType, id, uriRequest);
        }

        /// <summary>
        /// Posts the query records.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="serverType">
        ///     Type of the server.
        /// </param>
        /// <param name="id">
        ///     The identifier.
        /// </param>
        /// <param name="requestParam">
        /// The request parameter.
        /// </param>
        /// <returns>
        /// Object result
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{id}/QueryRelatedRecords")]
        [HttpPost]
        public object QueryRelatedRecordsPost(string folder, string serviceName, string serverType, int id, QueryRelatedParameters requestParam)
        {
            // A POST without a body binds null. It is replaced with default parameters so the
            // helper can read properties without a null check.
            if (requestParam == null)
            {
                requestParam = new QueryRelatedParameters();
            }

            return this.GetQueryRelatedRecords(folder, serviceName, serverType, id, requestParam);
        }

        /// <summary>
        /// Gets the query related records.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="serverType">Type of the server.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="uriRequest">The URI request.</param>
        /// <returns>Object result</returns>
        private object GetQueryRelatedRecords(string folder, string serviceName, string serverType, int id, QueryRelatedParameters uriRequest)
        {
            // The server type is validated before the layer config is looked up.
            ServerHelper.CheckServerType(serverType);
            var layerConfig = ServiceLayerHelpers.GetLayerConfig(folder, serviceName, serverType, id);

            return new PlainTextResult(JsonConvert.SerializeObject(this.queryRepository.QueryRelatedRecords(layerConfig, uriRequest), ServiceMapper.GetJsonFormatting(uriRequest.f)));
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="serverType">Type of the server.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="uriRequest">The URI request.</param>
        /// <returns>Object result</returns>
        private object GetQuery(string folder, string serviceName, string serverType, int id, QueryParameters uriRequest)
        {
            ServerHelper.CheckServerType(serverType);
            var layerConfig = ServiceLayerHelpers.GetLayerConfig(folder, serviceName, serverType, id);

            object queryResultObj;

            // Extent-only requests are answered from the layer config alone. No query runs and any
            // filter in the request is ignored.
            if (uriRequest.returnExtentOnly)
            {
                // The stored extent is used as EPSG:3857 coordinates, the source system of the
                // transform below.
                double minx = layerConfig.Extent.xmin, maxx = layerConfig.Extent.xmax, miny = layerConfig.Extent.ymin, maxy = layerConfig.Extent.ymax;

                // An outSR of 0 (unset) or 102100 returns the stored values untransformed.
                if (uriRequest.outSR != 0 && uriRequest.outSR != 102100)
                {
                    // The target system is looked up in HostConfigLoader.LayerNames() by outSR, so
                    // every accepted outSR must be present there.
                    var transform = CoordinateTransformFactory.CreateTransform("EPSG:3857", HostConfigLoader.LayerNames()[uriRequest.outSR]);
                    // Only the two corners are transformed, so the result is the box spanned by
                    // those two transformed points.
                    CoordinateTransformFactory.TransformPoint(ref minx, ref miny, transform, true);
                    CoordinateTransformFactory.TransformPoint(ref maxx, ref maxy, transform, true);
                }

                queryResultObj = new { extent = new {
                                                           xmin = minx,
                                                           ymin = miny,
                                                           xmax = maxx,
                                                           ymax = maxy
                                               } };
            }
            else
            {
                queryResultObj = this.queryRepository.QueryFeatures(uriRequest, layerConfig);

                // A byte array means a file export. It is sent as a zip attachment and skips JSON
                // serialization and the callback.
                if (queryResultObj is byte[])
                {
                    var a = queryResultObj as byte[];

                    var result = new HttpResponseMessage(HttpStatusCode.OK);
                    result.Content = new ByteArrayContent(a);
                    result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    // The download name comes from the layer name. For example, a layer named
                    // Parcels gives "Parcels.zip".
                    result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                                                                    {
                                                                        FileName = string.Format("{0}.zip", layerConfig.Name)
                                                                    };

                    return result;
                }
            }

            var queryResult = JsonConvert.SerializeObject(queryResultObj, ServiceMapper.GetJsonFormatting(uriRequest.f));
            // A non-empty callback turns the response into JSONP.
            if (!string.IsNullOrEmpty(uriRequest.callback))
            {
                // The callback must be a dotted chain of JavaScript identifiers, such as "cb" or
                // "app.handlers.onQuery". Anything else gets a 400, so only a function name is
                // ever written ahead of the data.
                if (!System.Text.RegularExpressions.Regex.IsMatch(uriRequest.callback, @"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$"))
                {
                    throw new HttpResponseException(HttpStatusCode.BadRequest);
                }

                // For example, callback "cb" and result {"a":1} give cb({"a":1}).
                queryResult = string.Format("{0}({1})", uriRequest.callback, queryResult);
            }

            return new PlainTextResult(queryResult);
        }

        /// <summary>
        /// Posts the query.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="serverType">Type of the server.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="requestParam">The request parameter.</param>
        /// <returns></returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{id}/Query")]
        [HttpPost]
        public object PostQuery(string folder, string serviceName, string serverType, int id, QueryParameters requestParam)
        {
            // A POST without a body binds null. It is replaced with default parameters, as in
            // QueryRelatedRecordsPost.
            if (requestParam == null)
            {
                requestParam = new QueryParameters();
            }

            return this.GetQuery(folder, serviceName, serverType, id, requestParam);
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>
        /// Result IHttp
        /// </returns>
        [Route("cydetia/rest/services/UpdateDatabase/{id}")]
        [System.Web.Http.AcceptVerbs("GET", "POST")]
        public IHttpActionResult UpdateDatabase(int id)
        {
            // The route carries only an id. "Completed" is returned once NotifyCount returns, and
            // any exception from it propagates instead.
            this.queryRepository.NotifyCount(id);
            return this.Json<string>("Completed");
        }

        #endregion
    }
}
