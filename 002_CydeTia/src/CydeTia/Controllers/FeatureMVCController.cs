namespace CydeTia.Controllers
{
    using System.Web.Mvc;

    using CydeTia.Models;
    using CydeTia.Publishing;

    using FeatureEditing;

    using ServerHelper = CydeTia.Core.ServerHelper;

    using Newtonsoft.Json;

    /// <summary>
    ///     FeatureMVC controller class
    /// </summary>
    public class FeatureMVCController : Controller
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Htmls the popup.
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
        ///     The <see cref="ActionResult" />.
        /// </returns>
        [AcceptVerbs("GET", "POST")]
        [Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{layerId:int}/{featureId:int}/HtmlPopup")]
        public object HtmlPopup(string folder, string serviceName, string serverType, int layerId, int featureId, Format format)
        {
            // A new editor is created on every call rather than held in a field.
            var repository = new FeatureLayerEditor();

            // Check if valid server type
            ServerHelper.CheckServerType(serverType);

            // Get feature
            var popup = repository.GetPopup(folder, serviceName, serverType, layerId, featureId);

            // Return json
            if (!string.IsNullOrEmpty(format.responseFormat) && format.responseFormat.Contains("json"))
            {
                // With no popup, the body is the JSON string "NoPopup" in quotes, not an object.
                // Clients must handle both shapes.
                object result = popup == null
                                    ? (object)"NoPopup"
                                    : new
                                    {
                                        type = popup.PopupType.ToString(),
                                        content = popup.PopupContent
                                    };
                // Contains is case-sensitive and matches both "json" and "pjson". "JSON" or an
                // empty format falls through to the HTML view, which may receive a null popup.
                return this.Content(JsonConvert.SerializeObject(result, ServiceMapper.GetJsonFormatting(format.responseFormat)), "application/json");
            }

            // Return HTML View
            return this.View(popup);
        }

        #endregion
    }
}
