using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.IO;
using CydeTia.Models;
using System.Web.Http.Routing;
using CydeTia.Configs;
using GeoJSON.Net.Feature;
using ServiceLayerManagement;
using ServiceCapabilities;
using App.Errors;
using App.Tiles;

namespace CydeTia.Controllers
{
    public class WMTSController : ApiController
    {
        private CapabilitiesBuilder capabilitiesBuilder;
        private MapTileService tileService;

        public WMTSController()
        {
            capabilitiesBuilder = new CapabilitiesBuilder();
            tileService = new MapTileService();
        }

        /// <summary>
        /// Handles a WMTS key-value-pair request (GetCapabilities or GetTile).
        /// </summary>
        /// <param name="folder">The folder where the service resides.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <param name="parameter">The WMTS request parameters.</param>
        /// <returns>An HttpResponseMessage with the capabilities document or the tile.</returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/WMTSServer")]
        [HttpGet]
        public async Task<HttpResponseMessage> WMTSAsync(string folder, string serviceName, [FromUri]WMTSParameters parameter)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, JPConstant.ServiceType.WMTS);
            if (ServiceLayerHelpers.IsPrivateService(serviceConfig))
            {
                response = NeedAuthorized();
                return response as HttpResponseMessage;
            }
            VerifyWMTS(serviceConfig);

            System.IO.MemoryStream msFinal;
            if (!IsParameterFullFilled(out msFinal, parameter))
            {
                response = GetResponse(msFinal, System.Net.HttpStatusCode.BadRequest);
                return response as HttpResponseMessage;
            }
            string request = parameter.Request.ToLower();
            if (request == JPConstant.OperationType.KVP.ToLower() || request != JPConstant.OperationType.GetTile.ToLower())
            {
                response = GetCapabilityFileAsync(folder, serviceName);
                return response as HttpResponseMessage;
            }
            if (!IsGetTileKVPParameterFullfilled(out msFinal, parameter))
            {
                response = GetResponse(msFinal, System.Net.HttpStatusCode.BadRequest);
                return response as HttpResponseMessage;
            }
            if (!IsCorrectLayer(out msFinal, parameter, serviceConfig))
            {
                response = GetResponse(msFinal, System.Net.HttpStatusCode.BadRequest);
                return response as HttpResponseMessage;
            }
            var task = await GetTile(folder, serviceName, parameter.Layer, int.Parse(parameter.Tilematrix), parameter.Tilerow.Value, parameter.Tilecol.Value).ConfigureAwait(continueOnCapturedContext: false);
            response = task;
            return response as HttpResponseMessage;
        }
        private void VerifyWMTS(ServiceConfig serviceConfig)
        {
            if (!serviceConfig.IsWMSEnabled || !serviceConfig.IsCached)
            {
                throw new UnsupportedServerException("The service does not support WMTS.");
            }
        }

        /// <summary>
        /// Returns a WMTS tile.
        /// </summary>
        /// <param name="folder">The folder where the service resides.</param>
        /// <param name="serviceName">The name of the service.</param>
        /// <param name="layerName">Layer name.</param>
        /// <param name="tileMatrix">Tile matrix.</param>
        /// <param name="tileRow">Tile row.</param>
        /// <param name="tileCol">Tile Column.</param>
        /// <returns>An HttpResponseMessage with content of tile.</returns>
        [Route("cydetia/rest/services/{folder}/{serviceName}/WMTSServer/tile/1.0.0/{layerName}/{style}/{tileMatrixSet}/{tileMatrix}/{tileRow}/{tileCol}.png")]
        [HttpGet]
        public async Task<HttpResponseMessage> TileAsync(string folder, string serviceName, string layerName, int tileMatrix, int tileRow, int tileCol)
        {
            HttpResponseMessage response;

            var serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, JPConstant.ServiceType.WMTS);
            if (ServiceLayerHelpers.IsPrivateService(serviceConfig))
            {
                response = NeedAuthorized();
                return response as HttpResponseMessage;
            }
            VerifyWMTS(serviceConfig);

            var task = await GetTile(folder, serviceName, layerName, tileMatrix, tileRow, tileCol).ConfigureAwait(continueOnCapturedContext: false);
            response = task;
            return response as HttpResponseMessage;
        }
        private HttpResponseMessage NeedAuthorized()
        {
            var response = Request.CreateResponse(HttpStatusCode.Unauthorized);
            response.Headers.Add("WWW-Authenticate", "Basic realm=\"User Visible Realm\"");
            return response;
        }
        private async Task<HttpResponseMessage> GetTile(string folder, string serviceName, string layerName, int tileMatrix, int tileRow, int tileCol)
        {
            var imageData = await tileService.GetLayerTileAsync(folder, serviceName, layerName, tileMatrix, tileRow, tileCol).ConfigureAwait(continueOnCapturedContext: false);
            HttpResponseMessage result = new HttpResponseMessage(System.Net.HttpStatusCode.OK);
            result.Content = new ByteArrayContent(imageData);
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/png");
            return result;
        }
        private HttpResponseMessage GetCapabilityFileAsync(string folder, string serviceName)
        {
            var requestUri = Request.RequestUri.GetLeftPart(UriPartial.Path);
            var ms = this.capabilitiesBuilder.BuildCapabilitiesDocument(folder, serviceName, requestUri);
            return GetResponse(ms);
        }

        private HttpResponseMessage GetResponse(MemoryStream ms, HttpStatusCode httpstatuscode = System.Net.HttpStatusCode.OK)
        {
            var result = new HttpResponseMessage(httpstatuscode);
            result.Content = new ByteArrayContent(ms.ToArray());
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("text/xml");
            return result;
        }
        private bool IsParameterFullFilled(out System.IO.MemoryStream msFinal, WMTSParameters parameter)
        {
            msFinal = null;
            bool isIncludeAllRequiredParameter = true;
            CheckParameterIsValid(parameter.Service, MagicString.WMTSServiceParameter, ref msFinal, ref isIncludeAllRequiredParameter);
            CheckParameterIsValid(parameter.Request, MagicString.WMTSRequestParameter, ref msFinal, ref isIncludeAllRequiredParameter);
            return isIncludeAllRequiredParameter;
        }
        private bool IsGetTileKVPParameterFullfilled(out System.IO.MemoryStream msFinal, WMTSParameters parameter)
        {
            msFinal = null;
            bool isIncludeAllRequiredParameter = true;
            CheckParameterIsNull(MagicString.WMTSLayerParameter, ref msFinal, parameter.Layer, ref isIncludeAllRequiredParameter);
            CheckParameterIsNull(MagicString.WMTSStyleParameter, ref msFinal, parameter.Style, ref isIncludeAllRequiredParameter);
            CheckParameterIsNull(MagicString.WMTSFormatParameter, ref msFinal, parameter.Format, ref isIncludeAllRequiredParameter);
            CheckParameterIsNull(MagicString.WMTSTileMatrixSetParameter, ref msFinal, parameter.TileMatrixSet, ref isIncludeAllRequiredParameter);
            CheckParameterIsNull(MagicString.WMTSTileMatrixParameter, ref msFinal, parameter.Tilematrix, ref isIncludeAllRequiredParameter);
            CheckParameterIsInt(MagicString.WMTSTileRowParameter, ref msFinal, parameter.Tilerow, ref isIncludeAllRequiredParameter);
            CheckParameterIsInt(MagicString.WMTSTileColParameter, ref msFinal, parameter.Tilecol, ref isIncludeAllRequiredParameter);
            return isIncludeAllRequiredParameter;
        }
        private void CheckParameterIsNull(string parameterName, ref MemoryStream msFinal, string value, ref bool isIncludeAllRequiredParameter)
        {
            if (string.IsNullOrEmpty(value))
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.WMTSParameterValueMissing, parameterName);
                isIncludeAllRequiredParameter = false;
            }
        }
        private void CheckParameterIsInt(string parameterName, ref MemoryStream msFinal, int? value, ref bool isIncludeAllRequiredParameter)
        {
            if (!value.HasValue)
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.WMTSParameterValueMissing, parameterName);
                isIncludeAllRequiredParameter = false;
            }
        }
        private void CheckParameterIsValid(string currentValue, string parameterName, ref MemoryStream msFinal, ref bool isIncludeAllRequiredParameter)
        {
            if (string.IsNullOrEmpty(currentValue))
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.WMTSParameterValueMissing, parameterName);
                isIncludeAllRequiredParameter = false;
                return;
            }
            if (((parameterName == MagicString.WMTSServiceParameter) && (currentValue.ToLower() != "wmts"))
                || ((parameterName == MagicString.WMTSRequestParameter)
                    && (currentValue.ToLower() != JPConstant.OperationType.GetTile.ToLower())
                    && (currentValue.ToLower() != JPConstant.OperationType.KVP.ToLower())))
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, parameterName);
                isIncludeAllRequiredParameter = false;
            }
        }

        private bool IsCorrectLayer(out System.IO.MemoryStream msFinal, WMTSParameters parameters, ServiceConfig serviceConfig)
        {
            msFinal = null;
            bool isIncludeAllRequiredParameter = true;
            var layer = serviceConfig.LayerConfigs.Any(l => l.Name == parameters.Layer);
            if (!layer)
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, MagicString.WMTSLayerParameter);
                isIncludeAllRequiredParameter = false;
            }
            try
            {
                int.Parse(parameters.Tilematrix);
            }
            catch
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, MagicString.WMTSTileMatrixParameter);
                isIncludeAllRequiredParameter = false;
            }
            if ((parameters.TileMatrixSet != MagicString.WMTSTileMatrixSetDefaultOGC) && (parameters.TileMatrixSet != MagicString.WMTSTileMatrixSetDefaultCydeTia))
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, MagicString.WMTSTileMatrixSetParameter);
                isIncludeAllRequiredParameter = false;
            }
            if (parameters.Style.ToLower() != MagicString.WMTSStyleParameterValue)
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, MagicString.WMTSStyleParameter);
                isIncludeAllRequiredParameter = false;
            }
            if (parameters.Format.ToLower() != MagicString.WMTSFormatParameterValue)
            {
                msFinal = capabilitiesBuilder.BuildServiceDocument(MagicString.ParameterValueIncorrect, MagicString.WMTSFormatParameter);
                isIncludeAllRequiredParameter = false;
            }
            return isIncludeAllRequiredParameter;
        }
    }
}
