/*
 * Serves legend JSON for a whole service or for one of its layers through LayerLegendController,
 * with the indentation chosen from responseFormat and the text sent as plain text.
 */
using CydeTia.Models;
using CydeTia.Publishing;
using Http.PlainText;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web.Http;
using LayerLegends;

namespace CydeTia.Controllers
{
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class LegendController : ApiController
    {
        private LayerLegendController _restDataService;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LegendController()
		{
			_restDataService = new LayerLegendController();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static LegendController()
		{
			LicenseManager.Validate(typeof(LegendController));
		}

		[Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/legend")]
		[AcceptVerbs("GET", "POST")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult Legend(string folder, string serviceName, string serverType, [FromUri]Format format)
		{
			// Passes no layer id, unlike the per-layer route below.
			return new PlainTextResult(JsonConvert.SerializeObject(_restDataService.GetLayerLegends(folder, serviceName, serverType, null), ServiceMapper.GetJsonFormatting(format.responseFormat)));
		}

		[Route("cydetia/rest/services/{folder}/{serviceName}/{serverType}/{id}/legend")]
		[AcceptVerbs("GET", "POST")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult Legend(string folder, string serviceName, string serverType, int? id, [FromUri]Format format)
		{
			// The id taken from the route is passed through; both actions share one name, and
			// their route templates decide which one handles a request.
			return new PlainTextResult(JsonConvert.SerializeObject(_restDataService.GetLayerLegends(folder, serviceName, serverType, id), ServiceMapper.GetJsonFormatting(format.responseFormat)));
		}
	}
}
