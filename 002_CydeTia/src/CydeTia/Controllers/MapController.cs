using System.Net.Http;
using System.Web;
using System.Web.Mvc;
namespace CydeTia.Controllers
{
    /// <summary>
    /// The Map routing
    /// </summary>
    [RoutePrefix("Map")]
    public class MapController : Controller
    {
        /// <summary>
        /// The Map page
        /// </summary>
        /// <returns></returns>
        [Route]
        public ActionResult Map()
        {
            // [Route] without a template serves this view at the bare Map prefix.
            return View();
        }
    }
}
