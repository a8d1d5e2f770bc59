namespace CydeTia.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Security.Claims;
    using System.Threading;
    using System.Web;
    using System.Web.Http;

    using CydeTia.Models;
    using CydeTia.Models.AccountViewModels;
    using CydeTia.Publishing;

    using FeatureEditing;

    using ServerHelper = CydeTia.Core.ServerHelper;

    using Http.PlainText;

    using Newtonsoft.Json;

    using ServiceLayerManagement;

    /// <summary>
    /// Web API controller for feature editing and single-feature reads under
    /// cydetia/rest/services/{folder}/{serviceName}. Every edit route calls SetFuncAllowAnonymous
    /// before the repository is touched. GetFeature is marked AllowAnonymous and runs no role
    /// check.
    /// </summary>
    public class FeatureController : ApiController
    {
        #region Fields

        /// <summary>
        /// Created in the constructor, so each controller instance owns its own editor. Web API
        /// builds one controller per request by default.
        /// </summary>
        private readonly FeatureLayerEditor featureRepository;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FeatureController" /> class.
        /// </summary>
        public FeatureController()
        {
            this.featureRepository = new FeatureLayerEditor();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Updates the attribute data.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/ApplyEdits")]
        public IHttpActionResult ApplyEditsFeatureServer(string folder, string serviceName, ApplyEdits data)
        {
            // Check for auth
            this.SetFuncAllowAnonymous(folder, serviceName, "FeatureServer");

            // Get data and convert from string to objects
            var edits = JsonConvert.DeserializeObject<List<ApplyEditFeatureServer>>(data.edits);

            // Apply edits
            var response = this.featureRepository.ApplyFeatureServerEdit(folder, serviceName, edits);

            return this.Json(response);
        }

        /// <summary>
        ///     Updates the attribute data.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="layerId">
        ///     The layer identifier.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/{layerId:int}/ApplyEdits")]
        public IHttpActionResult ApplyEdits(string folder, string serviceName, int layerId, ApplyEdit data)
        {
            // Check for auth
            this.SetFuncAllowAnonymous(folder, serviceName, "FeatureServer");

            // The auth check above must stay first, otherwise the edit would be applied before an
            // unauthorized caller is rejected.
            var response = this.featureRepository.ApplyEdit(folder, serviceName, layerId, data);

            return this.Json(response);
        }

        /// <summary>
        ///     Adds the datas.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="layerId">
        ///     The layer identifier.
        /// </param>
        /// <param name="data">
        ///     The features.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/{layerId:int}/AddFeatures")]
        public IHttpActionResult AddFeatures(string folder, string serviceName, int layerId, AddOrUpdateFeature data)
        {
            // Check for auth
            this.SetFuncAllowAnonymous(folder, serviceName, "FeatureServer");

            // The last argument is false here and true in UpdateFeatures. It is the only
            // difference between the add and update routes.
            var response = this.featureRepository.AddOrUpdateFeatures(folder, serviceName, layerId, data, false);

            return this.Json(response);
        }

        /// <summary>
        ///     Updates the data.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="layerId">
        ///     The layer identifier.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/{layerId:int}/UpdateFeatures")]
        public IHttpActionResult UpdateFeatures(string folder, string serviceName, int layerId, AddOrUpdateFeature data)
        {
            // Check for auth
            this.SetFuncAllowAnonymous(folder, serviceName, "FeatureServer");

            // Same call as AddFeatures, but with the flag set to true to select update.
            var response = this.featureRepository.AddOrUpdateFeatures(folder, serviceName, layerId, data, true);

            return this.Json(response);
        }

        /// <summary>
        ///     Deletes the data.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="layerId">
        ///     The layer identifier.
        /// </param>
        /// <param name="data">
        ///     The feature.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/{layerId:int}/DeleteFeatures")]
        public IHttpActionResult DeleteFeatures(string folder, string serviceName, int layerId, DeleteFeature data)
        {
            // Check for auth
            this.SetFuncAllowAnonymous(folder, serviceName, "FeatureServer");

            var response = this.featureRepository.DeleteFeatures(folder, serviceName, layerId, data);

            return this.Json(response);
        }

        /// <summary>
        ///     Gets the attribute data.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="serverType">
        ///     Type of the service.
        /// </param>
        /// <param name="layerId">
        ///     The layer identifier.
        /// </param>
        /// <param name="featureId">
        ///     The feature identifier.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [System.Web.Http.AcceptVerbs("GET", "POST")]
        [AllowAnonymous]
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{layerId:int}/{featureId:int}")]
        public IHttpActionResult GetFeature(string folder, string serviceName, string serverType, int layerId, int featureId, [FromUri] Format format)
        {
            // Validates serverType before any repository lookup uses it.
            ServerHelper.CheckServerType(serverType);

            // Only "pjson" drops null fields, compared case-insensitively through ToLower. "json"
            // keeps them. A missing responseFormat gives null, which compares false, so null
            // fields are kept.
            var removeNullFields = format.responseFormat?.ToLower() == "pjson";

            var feature = this.featureRepository.GetFeature(folder, serviceName, serverType, layerId, featureId, removeNullFields);

            // The JSON is serialized here and returned as plain text, so the formatting chosen
            // from responseFormat is used instead of the Web API JSON formatter.
            var result = new PlainTextResult(JsonConvert.SerializeObject(feature, ServiceMapper.GetJsonFormatting(format.responseFormat)));
            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Rejects the request unless the service allows anonymous edits or the user is an editor.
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
        private void SetFuncAllowAnonymous(string folder, string serviceName, string serverType)
        {
            // Services configured to allow anonymous access skip the whole check, including
            // authentication.
            if (!ServiceLayerHelpers.GetServiceConfig(folder, serviceName, serverType).IsAllowAnonymous)
            {
                var isAuthenticated = HttpContext.Current.Request.IsAuthenticated;
                // SingleOrDefault gives null when there is no "role" claim, and that request is
                // then rejected. It throws InvalidOperationException when there are two or more
                // role claims, so such a user gets an error rather than a 401. The cast throws if
                // the current principal is not a ClaimsPrincipal.
                var role = ((ClaimsPrincipal)Thread.CurrentPrincipal).Claims
                    .Where(c => c.Type == "role")
                    .Select(c => c.Value)
                    .SingleOrDefault();

                // && binds tighter than ||, so the request is rejected when unauthenticated, or
                // when the role is neither Admin nor EditFeatures. The role must match the enum
                // name exactly, since the comparison is case-sensitive.
                if (!isAuthenticated || role != Role.Admin.ToString() && role != Role.EditFeatures.ToString())
                {
                    // Thrown rather than returned, so the edit route never reaches the repository.
                    throw new HttpResponseException(HttpStatusCode.Unauthorized);
                }
            }
        }

        #endregion
    }
}
