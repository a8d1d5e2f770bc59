namespace CydeTia.Controllers
{
    using System.Web.Http;

    using App.Errors;

    using CydeTia.Configs;
    using CydeTia.Models;
    using CydeTia.Publishing;

    using Http.PlainText;

    using IdentifySearch;

    using Newtonsoft.Json;

    using ServiceLayerManagement;

    /// <summary>
    /// Serves the MapServer Find route by passing FindParameters to IdentifyService.Identify.
    /// </summary>
    public class FindController : ApiController
    {
        #region Fields

        /// <summary>
        ///     Find
        /// </summary>
        private readonly IdentifyService findRepository;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FindController" /> class.
        /// </summary>
        public FindController()
        {
            this.findRepository = new IdentifyService();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Finds the specified folder.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="parameters">
        ///     The parameters.
        /// </param>
        /// <returns>
        ///     The <see cref="IHttpActionResult" />.
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/MapServer/Find")]
        [System.Web.Http.AcceptVerbs("GET", "POST")]
        public IHttpActionResult Find(string folder, string serviceName, [FromUri] FindParameters parameters)
        {
            // Only UnsupportedServerException is turned into a response here. Any other exception
            // propagates.
            try
            {
                // The server type is fixed to MapServer, whatever the layer's own type.
                var serviceConfig = ServiceLayerHelpers.GetServiceConfig(folder, serviceName, "MapServer");

                var result = new PlainTextResult(JsonConvert.SerializeObject(this.findRepository.Identify(parameters, serviceConfig), ServiceMapper.GetJsonFormatting(parameters.ResponseFormat)));
                return result;
            }
            catch (UnsupportedServerException ex)
            {
                // The error goes out with HTTP 200 as {error, message}, so clients must inspect
                // the body to tell failure from success.
                return this.Json(new { error = true, message = ex.Message });
            }
        }

        #endregion
    }
}
