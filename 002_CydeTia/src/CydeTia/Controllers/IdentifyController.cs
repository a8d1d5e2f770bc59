namespace CydeTia.Controllers
{
    using System.Web.Http;

    using CydeTia.Configs;
    using CydeTia.Models;
    using CydeTia.Publishing;

    using Http.PlainText;

    using Newtonsoft.Json;

    using ServiceLayerManagement;

    using SpatialIdentify;

    /// <summary>
    ///     Identify controller
    /// </summary>
    public class IdentifyController : ApiController
    {
        #region Fields

        /// <summary>
        /// Created per controller instance. Note that the type comes from a different using here
        /// than in FindController.
        /// </summary>
        private readonly IdentifyService identifyRepository;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentifyController"/> class.
        /// </summary>
        public IdentifyController()
        {
            this.identifyRepository = new IdentifyService();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Identifies the specified folder.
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
        [System.Web.Http.AcceptVerbs("GET", "POST")]
        [Route("cydetia/rest/services/{folder}/{serviceName}/MapServer/Identify")]
        public IHttpActionResult Identify(string folder, string serviceName, [FromUri] IdentifyParameters parameters)
        {
            // The server type is fixed to MapServer. Unlike Find, there is no catch here, so any
            // exception from the config lookup or the identify call propagates.
            var serviceConfig = ServiceLayerHelpers.GetServiceConfig(folder, serviceName, "MapServer");

            // Output formatting is chosen from parameters.Format.
            var result = new PlainTextResult(JsonConvert.SerializeObject(this.identifyRepository.Identify(parameters, serviceConfig), ServiceMapper.GetJsonFormatting(parameters.Format)));
            return result;
        }

        #endregion
    }
}
