/*
 * Web API endpoints that hand map images and tile data from MapTileService back to clients. They
 * cover a rendered map export, single tiles addressed by zoom, row and column, tile-status lists
 * for a service, and a KMZ download. Each action takes bytes or an image from the one service
 * field and returns them in a ByteArrayContent response with an explicit content type, except the
 * status list, which is returned as JSON.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using CydeTia.Models;
using System.IO;
using System.Collections.Generic;
using CydeTia.Models.AdminViewModels;
using App.Tiles;

namespace CydeTia.Controllers
{
    public class ExportController : ApiController
    {
        /// <summary>
        /// Created in the constructor and shared by every action of this controller instance.
        /// </summary>
        private MapTileService _exportManager;

        public ExportController()
        {
            _exportManager = new MapTileService();
        }

        [AcceptVerbs("GET", "POST")]
        [Route("cydetia/rest/services/{folder}/{serviceName}/MapServer/Export")]
        public HttpResponseMessage Export(string folder, string serviceName, [FromUri] ExportMapParameters parameter)
        {
            var image = _exportManager.ExportMap(parameter, folder, serviceName);
            var stream = new MemoryStream();
            // The exported image is encoded as PNG into memory, and its bytes are copied into the
            // response under the image/png type.
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);

            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content = new ByteArrayContent(stream.ToArray());
            result.Content.Headers.ContentType = new MediaTypeHeaderValue("image/png");
            return result;
        }

        [AcceptVerbs("GET", "POST")]
        [Route("cydetia/rest/services/{folder}/{serviceName}/MapServer/Tile/{z}/{y}/{x}")]
        public async Task<HttpResponseMessage> TileAsync(string folder, string serviceName, int z, int y, int x)
        {
            // The route's z/y/x order is passed through unchanged, and the returned blob is
            // labelled PNG without being inspected.
            var blob = await _exportManager.GetTileAsync(folder, serviceName, z, y, x);
            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content = new ByteArrayContent(blob);
            result.Content.Headers.ContentType = new MediaTypeHeaderValue("image/png");
            return result;
        }

        [Route("Export/CurrentTilesStatuses/{serivceId}")]
        [HttpGet]
        public IHttpActionResult CurrentTilesStatuses(int serivceId)
        {
            List<TilesStatus> bakingStatus = _exportManager.GetTilesStatus(serivceId);
            // The status list is wrapped in StatusListEnvelope before Web API serializes it to
            // JSON.
            return Json(new StatusListEnvelope<List<TilesStatus>>(bakingStatus));
        }

        [Route("cydetia/rest/services/{folder}/{serviceName}/MapServer/KmzTile")]
        [AcceptVerbs("GET", "POST")]
        public HttpResponseMessage KmzTile(string folder, string serviceName)
        {
            // The server type is fixed to MapServer, matching the route.
            var blob = _exportManager.ExportTileKml(folder, serviceName, "MapServer");
            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content = new ByteArrayContent(blob);
            result.Content.Headers.ContentType = new MediaTypeHeaderValue("application/vnd.google-earth.kmz");
            // The attachment disposition asks browsers to save the file under the service name,
            // for example roads.kmz.
            result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
            {
                FileName = string.Format("{0}.kmz", serviceName)
            };

            return result;
        }
    }
}
