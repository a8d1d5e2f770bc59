namespace CydeTia.Controllers
{
    using System.Web.Http;

    using CydeTia.Models;

    using ReplicaServices;

    /// <summary>
    /// Both routes pass the request straight to ReplicaService. This controller makes no
    /// SetFuncAllowAnonymous or role check of its own.
    /// </summary>
    public class ReplicaController : ApiController
    {
        #region Fields

        private readonly ReplicaService replicaRepository;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplicaController"/> class.
        /// </summary>
        public ReplicaController()
        {
            this.replicaRepository = new ReplicaService();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Creates the datas.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="request">
        ///     The request.
        /// </param>
        /// <returns>
        ///     Result IHttp
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/CreateReplica")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult CreateReplica(string folder, string serviceName, CreateReplicaRequest request)
        {
            // The result is typed as object, so Json serializes whatever runtime type the service
            // returns.
            object response = this.replicaRepository.CreateReplica(folder, serviceName, request);

            return this.Json(response);
        }

        /// <summary>
        /// Synchronizes the datas.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="serviceName">
        ///     Name of the service.
        /// </param>
        /// <param name="request">
        ///     The request.
        /// </param>
        /// <returns>
        ///     Result IHttp
        /// </returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/SynchronizeReplica")]
        [System.Web.Http.HttpPost]
        public IHttpActionResult SynchronizeReplica(string folder, string serviceName, SynchronizeReplicaRequest request)
        {
            // Same pattern as CreateReplica: the service result is serialized as returned.
            object response = this.replicaRepository.SynchronizeReplica(folder, serviceName, request);

            return this.Json(response);
        }

        #endregion
    }
}
