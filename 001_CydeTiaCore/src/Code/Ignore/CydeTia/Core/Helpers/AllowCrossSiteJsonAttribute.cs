/*
 * Adds one header to the response before each action it decorates runs. The header name and its
 * value are both looked up from StringTable by numeric key.
 */
using Licensing2;
using Localization;
using System.ComponentModel;
using System.Web.Mvc;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class AllowCrossSiteJsonAttribute : ActionFilterAttribute
    {
        static AllowCrossSiteJsonAttribute()
        {
            LicenseManager.Validate(typeof(AllowCrossSiteJsonAttribute));
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.RequestContext.HttpContext.Response.AddHeader(StringTable.fCwWsYg3uJ(450960), StringTable.fCwWsYg3uJ(5002));
            base.OnActionExecuting(filterContext);
        }
    }
}
