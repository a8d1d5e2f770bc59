/*
 * Renders the generic error view and a not-found view, and the not-found view is sent with status
 * 404.
 */
using System.Web.Mvc;

namespace CydeTia.Controllers
{
    public class ErrorController : Controller
    {
        // GET: Error
        [Route("Error")]
        public ViewResult Index()
        {
            return View();
        }

        [Route("Error/NotFound")]
        public ViewResult NotFound()
        {
            Response.StatusCode = 404;
            return View();
        }
    }
}
