using System.Web;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using CydeTia.App_Start;

namespace CydeTia
{
    // The start that the first commit lacks: creates the program's own start-up classes and sets them going.
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapMvcAttributeRoutes();
            BundleConfig.RegisterBundles(BundleTable.Bundles);
        }
    }
}
