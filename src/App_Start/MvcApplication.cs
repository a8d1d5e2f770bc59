using System.Threading;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using CydeTia.App_Start;
using CydeTia.IdentityServer;
using CydeTia.Models;
using CydeTia.Sessions;
using Microsoft.AspNet.Identity;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security.Cookies;
using Owin;

namespace CydeTia
{
    // The start that the first commit lacks: creates the program's own start-up classes and sets them going.
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            SpatialTypeMapping.EnsureRegistered(); // before the first Npgsql connection (the CORS origins read below)
            OwinAppHost.Configure(app =>
            {
                app.CreatePerOwinContext(CSContext.Create);
                app.CreatePerOwinContext<ApplicationUserManager>(ApplicationUserManager.Create);
                app.CreatePerOwinContext<ApplicationSignInManager>(ApplicationSignInManager.Create);
                app.UseCookieAuthentication(new CookieAuthenticationOptions { AuthenticationType = DefaultAuthenticationTypes.ApplicationCookie });
                app.MapSignalR();
            });
            GlobalConfiguration.Configure(WebApiConfig.Register);
            RouteTable.Routes.MapMvcAttributeRoutes();
            BundleConfig.RegisterBundles(BundleTable.Bundles);
            new ConnectionAdmin.ConnectionManager2().SeedDefaultConnection(); // the default data connection, on first start
            SessionHelper.CloseSession();
        }

        protected void Application_PreRequestHandlerExecute()
        {
            // async continuations of the request with its HttpContext (see RequestSynchronizationContext)
            SynchronizationContext.SetSynchronizationContext(new RequestSynchronizationContext(Context));
            if (!ExecutionContext.IsFlowSuppressed())
                ExecutionContext.SuppressFlow();
        }

        protected void Application_EndRequest()
        {
            if (HttpContext.Current == null)
                HttpContext.Current = Context; // an async request can end on a thread-pool thread
            SessionHelper.CloseSession();
        }
    }
}
