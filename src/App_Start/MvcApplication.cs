using System.Linq;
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
using IdentityClients;
using IdentityScopes;
using IdentityServer3.AccessTokenValidation;
using IdentityServer3.AspNetIdentity;
using IdentityServer3.Core.Configuration;
using IdentityServer3.Core.Services;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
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
            Microsoft.SqlServer.Types.NtsSpatialServices.Register(); // EF's DbGeometry (OGR geometry checks), before EF's first use
            OwinAppHost.Configure(app =>
            {
                app.CreatePerOwinContext(CSContext.Create);
                app.CreatePerOwinContext<ApplicationUserManager>(ApplicationUserManager.Create);
                app.CreatePerOwinContext<ApplicationSignInManager>(ApplicationSignInManager.Create);
                app.UseCookieAuthentication(new CookieAuthenticationOptions { AuthenticationType = DefaultAuthenticationTypes.ApplicationCookie });
                // The token endpoint that IdentityTokenClient asks (ServerHelper.GetBaseUrl() + "/connect/token"), with the
                // clients and scope of ClientDefaults/ScopeDefaults and the Identity users; its tokens are accepted as bearer
                // tokens (Authorization header, or the "token" field or query key read by URLTokenProvider).
                app.UseIdentityServer(new IdentityServerOptions
                {
                    Factory = new IdentityServerServiceFactory
                    {
                        UserService = new Registration<IUserService>(resolver =>
                            new AspNetIdentityUserService<ApplicationUser, string>(resolver.Resolve<IOwinContext>().GetUserManager<ApplicationUserManager>()))
                    }.UseInMemoryClients(ClientDefaults.GetClients()).UseInMemoryScopes(ScopeDefaults.GetScopes())
                });
                app.UseIdentityServerBearerTokenAuthentication(new IdentityServerBearerTokenAuthenticationOptions
                {
                    RequiredScopes = ScopeDefaults.GetScopes().Select(s => s.Name).ToList(),
                    TokenProvider = new URLTokenProvider()
                });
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
            // the thread goes back to the pool: continuations of this request's context may not run inline on it
            SynchronizationContext.SetSynchronizationContext(null);
        }
    }
}
