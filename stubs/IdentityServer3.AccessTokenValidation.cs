// Stand-in for IdentityServer3.AccessTokenValidation (not served): bearer authentication of the requests with an access
// token that this site's token endpoint issued (reference tokens, looked up in the same process's token store). The
// token comes from the Authorization header, or where the options' TokenProvider finds it (IOAuthBearerAuthenticationProvider).
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Web;
using IdentityServer3.AccessTokenValidation;
using IdentityServer3.Core.Configuration;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security.OAuth;

namespace IdentityServer3.AccessTokenValidation
{
    public class IdentityServerBearerTokenAuthenticationOptions
    {
        public string AuthenticationType { get; set; } = "Bearer";

        // A token must carry one of these scopes (none: any scope).
        public IEnumerable<string> RequiredScopes { get; set; } = Enumerable.Empty<string>();

        public IOAuthBearerAuthenticationProvider TokenProvider { get; set; }

        public string NameClaimType { get; set; } = "name";

        public string RoleClaimType { get; set; } = "role";
    }

    internal static class BearerTokenHandler
    {
        internal static void Authenticate(HttpContextBase httpContext, IdentityServerBearerTokenAuthenticationOptions options)
        {
            var owinContext = OwinAppHost.GetOwinContext(httpContext);
            var header = httpContext.Request.Headers["Authorization"];
            var request = new OAuthRequestTokenContext(owinContext,
                header != null && header.StartsWith("Bearer ", System.StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null);
            options.TokenProvider?.RequestToken(request).Wait();

            var claims = TokenHandleStore.Find(request.Token);
            if (claims == null)
            {
                return;
            }
            var required = options.RequiredScopes.ToList();
            if (required.Count > 0 && !claims.Any(c => c.Type == "scope" && required.Contains(c.Value)))
            {
                return;
            }
            var identity = new ClaimsIdentity(claims, options.AuthenticationType, options.NameClaimType, options.RoleClaimType);
            options.TokenProvider?.ValidateIdentity(new OAuthValidateIdentityContext(owinContext, identity)).Wait();
            var principal = new ClaimsPrincipal(identity);
            httpContext.User = principal;
            Thread.CurrentPrincipal = principal;
        }
    }
}

namespace Owin
{
    public static class IdentityServerBearerTokenValidationAppBuilderExtensions
    {
        public static IAppBuilder UseIdentityServerBearerTokenAuthentication(this IAppBuilder app, IdentityServerBearerTokenAuthenticationOptions options)
        {
            ((OwinApp)app).Authentications.Add(httpContext => BearerTokenHandler.Authenticate(httpContext, options));
            return app;
        }
    }
}
