/*
 * Action filter that adds an Access-Control-Allow-Origin header of "*" before the action runs, so
 * browsers on any origin may read the response.
 */
using System.Web.Mvc;


namespace CydeTia.Helpers
{
    internal class AllowCrossSiteJsonAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.RequestContext.HttpContext.Response.AddHeader("Access-Control-Allow-Origin", "*");
            base.OnActionExecuting(filterContext);
        }
    }
}
