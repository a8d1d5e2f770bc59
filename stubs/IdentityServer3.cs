// Stand-in for IdentityServer3 (IdentityServer3.Core, not served): the client and scope configuration objects, the Sha256()
// string extension that hashes a client secret (base64 of the SHA-256 of its UTF-8 bytes), and the host's token endpoint
// (app.UseIdentityServer: POST <app>/connect/token, grants client_credentials and password, clients authenticated by
// Basic header or form, reference access tokens kept in memory as IdentityServer3's in-memory token handle store does).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using IdentityServer3.Core.Configuration;
using IdentityServer3.Core.Models;
using IdentityServer3.Core.Services;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Newtonsoft.Json;

namespace IdentityServer3.Core.Models
{
    public enum Flows
    {
        AuthorizationCode,
        Implicit,
        Hybrid,
        ClientCredentials,
        ResourceOwner,
        Custom,
        AuthorizationCodeWithProofKey,
        HybridWithProofKey
    }

    public enum AccessTokenType
    {
        Jwt,
        Reference
    }

    public class Secret
    {
        public Secret(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public string Type { get; set; } = "SharedSecret";
    }

    public class Client
    {
        public bool Enabled { get; set; } = true;

        public string ClientId { get; set; }

        public string ClientName { get; set; }

        public List<Secret> ClientSecrets { get; set; } = new List<Secret>();

        public Flows Flow { get; set; } = Flows.Implicit;

        public List<string> AllowedScopes { get; set; } = new List<string>();

        public AccessTokenType AccessTokenType { get; set; } = AccessTokenType.Jwt;

        public int AccessTokenLifetime { get; set; } = 3600;
    }

    public class ScopeClaim
    {
        public ScopeClaim(string name, bool alwaysInclude = false)
        {
            Name = name;
            AlwaysIncludeInIdToken = alwaysInclude;
        }

        public string Name { get; set; }

        public bool AlwaysIncludeInIdToken { get; set; }
    }

    public class Scope
    {
        public bool Enabled { get; set; } = true;

        public string Name { get; set; }

        public List<ScopeClaim> Claims { get; set; } = new List<ScopeClaim>();
    }

    public static class HashExtensions
    {
        public static string Sha256(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(input)));
            }
        }
    }
}

namespace IdentityServer3.Core.Services
{
    public interface IDependencyResolver
    {
        T Resolve<T>(string name = null);
    }

    // The user service: checks a resource owner's password and gives the claims of a subject.
    public interface IUserService
    {
        Task AuthenticateLocalAsync(LocalAuthenticationContext context);

        Task GetProfileDataAsync(ProfileDataRequestContext context);
    }
}

namespace IdentityServer3.Core.Models
{
    public class LocalAuthenticationContext
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public AuthenticateResult AuthenticateResult { get; set; }
    }

    public class AuthenticateResult
    {
        public AuthenticateResult(string subject, string name, IEnumerable<Claim> claims = null)
        {
            // This stub's principal holds only sub, name and the claims passed in.
            // IdentityServer3's AuthenticateResult also adds identity provider, authentication
            // method and authentication time claims.
            var all = new List<Claim> { new Claim("sub", subject), new Claim("name", name) };
            all.AddRange(claims ?? Enumerable.Empty<Claim>());
            User = new ClaimsPrincipal(new ClaimsIdentity(all, "idsrv", "name", "role"));
        }

        public AuthenticateResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public ClaimsPrincipal User { get; }

        public string ErrorMessage { get; }

        public bool IsError => ErrorMessage != null;
    }

    public class ProfileDataRequestContext
    {
        public ClaimsPrincipal Subject { get; set; }

        // The claim types the requested scopes name; null for all.
        public IEnumerable<string> RequestedClaimTypes { get; set; }

        public IEnumerable<Claim> IssuedClaims { get; set; } = Enumerable.Empty<Claim>();
    }
}

namespace IdentityServer3.Core.Configuration
{
    public class Registration<T> where T : class
    {
        public Registration(Func<IDependencyResolver, T> factory, string name = null)
        {
            // The name argument is ignored in this stub. IdentityServer3's Registration keeps it
            // so that named registrations can be resolved.
            Factory = factory;
        }

        internal Func<IDependencyResolver, T> Factory { get; }
    }

    public class IdentityServerServiceFactory
    {
        public Registration<IUserService> UserService { get; set; }

        internal List<Client> Clients { get; } = new List<Client>();

        internal List<Scope> Scopes { get; } = new List<Scope>();
    }

    public static class IdentityServerServiceFactoryExtensions
    {
        public static IdentityServerServiceFactory UseInMemoryClients(this IdentityServerServiceFactory factory, IEnumerable<Client> clients)
        {
            factory.Clients.AddRange(clients);
            return factory;
        }

        public static IdentityServerServiceFactory UseInMemoryScopes(this IdentityServerServiceFactory factory, IEnumerable<Scope> scopes)
        {
            factory.Scopes.AddRange(scopes);
            return factory;
        }
    }

    public class IdentityServerOptions
    {
        public string SiteName { get; set; }

        public IdentityServerServiceFactory Factory { get; set; }
    }

    // Reference tokens issued by the token endpoint: handle -> claims and expiry (in memory, lost when the site restarts).
    internal static class TokenHandleStore
    {
        private static readonly ConcurrentDictionary<string, Tuple<List<Claim>, DateTime>> Tokens =
            new ConcurrentDictionary<string, Tuple<List<Claim>, DateTime>>(StringComparer.Ordinal);

        internal static string Store(List<Claim> claims, int lifetimeSeconds)
        {
            var bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            var handle = BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
            Tokens[handle] = Tuple.Create(claims, DateTime.UtcNow.AddSeconds(lifetimeSeconds));
            return handle;
        }

        // The claims of a token that was issued and has not expired; null otherwise.
        internal static List<Claim> Find(string handle)
        {
            Tuple<List<Claim>, DateTime> token;
            if (handle == null || !Tokens.TryGetValue(handle, out token))
            {
                return null;
            }
            if (token.Item2 < DateTime.UtcNow)
            {
                Tokens.TryRemove(handle, out token);
                return null;
            }
            return token.Item1;
        }
    }

    // POST connect/token.
    internal class TokenEndpoint : IRouteHandler, IHttpHandler
    {
        private readonly IdentityServerOptions _options;

        internal TokenEndpoint(IdentityServerOptions options)
        {
            _options = options;
        }

        public bool IsReusable => true;

        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;

        public void ProcessRequest(HttpContext httpContext)
        {
            var response = httpContext.Response;
            response.ContentType = "application/json";
            response.Cache.SetCacheability(HttpCacheability.NoCache);
            response.AppendHeader("Cache-Control", "no-store");
            if (httpContext.Request.HttpMethod != "POST")
            {
                response.StatusCode = 405;
                return;
            }
            object answer;
            try
            {
                answer = Issue(new HttpContextWrapper(httpContext));
            }
            catch (TokenError error)
            {
                response.StatusCode = 400;
                answer = new { error = error.Message };
            }
            response.Write(JsonConvert.SerializeObject(answer));
        }

        private object Issue(HttpContextBase httpContext)
        {
            var form = httpContext.Request.Form;
            var client = AuthenticateClient(httpContext.Request);
            var grantType = form["grant_type"];
            // Only these two grants are served in this stub, and every other grant type gives
            // unsupported_grant_type. IdentityServer3's token endpoint also accepts authorization
            // codes, refresh tokens and custom grants.
            Flows flow;
            if (grantType == "client_credentials")
                flow = Flows.ClientCredentials;
            else if (grantType == "password")
                flow = Flows.ResourceOwner;
            else
                throw new TokenError("unsupported_grant_type");
            if (client.Flow != flow)
                throw new TokenError("unauthorized_client");

            var scopeNames = (form["scope"] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var scopes = scopeNames.Select(n => _options.Factory.Scopes.FirstOrDefault(s => s.Enabled && s.Name == n)).ToList();
            if (scopes.Count == 0 || scopes.Any(s => s == null) || scopeNames.Any(n => !client.AllowedScopes.Contains(n)))
                throw new TokenError("invalid_scope");

            var claims = new List<Claim> { new Claim("client_id", client.ClientId) };
            claims.AddRange(scopeNames.Select(n => new Claim("scope", n)));
            if (flow == Flows.ResourceOwner)
            {
                var users = _options.Factory.UserService.Factory(new Resolver(httpContext));
                var login = new LocalAuthenticationContext { UserName = form["username"], Password = form["password"] };
                if (!string.IsNullOrEmpty(login.UserName))
                {
                    users.AuthenticateLocalAsync(login).GetAwaiter().GetResult();
                }
                if (login.AuthenticateResult == null || login.AuthenticateResult.IsError)
                    throw new TokenError("invalid_grant");
                var profile = new ProfileDataRequestContext
                {
                    Subject = login.AuthenticateResult.User,
                    RequestedClaimTypes = scopes.SelectMany(s => s.Claims).Select(c => c.Name).Distinct().ToList()
                };
                users.GetProfileDataAsync(profile).GetAwaiter().GetResult();
                claims.Add(login.AuthenticateResult.User.FindFirst("sub"));
                claims.AddRange(profile.IssuedClaims.Where(c => c.Type != "sub"));
            }
            // Every token issued here is a reference handle, whatever the client's AccessTokenType
            // is. IdentityServer3 issues a signed JWT to clients whose AccessTokenType is Jwt.
            var handle = TokenHandleStore.Store(claims, client.AccessTokenLifetime);
            return new Dictionary<string, object>
            {
                { "access_token", handle },
                { "expires_in", client.AccessTokenLifetime },
                { "token_type", "Bearer" }
            };
        }

        // The client from the Basic authorization header (id and secret form-url-encoded) or the client_id/client_secret fields.
        private Client AuthenticateClient(HttpRequestBase request)
        {
            string id = request.Form["client_id"], secret = request.Form["client_secret"];
            var header = request.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                    var colon = pair.IndexOf(':');
                    id = HttpUtility.UrlDecode(colon < 0 ? pair : pair.Substring(0, colon));
                    secret = colon < 0 ? null : HttpUtility.UrlDecode(pair.Substring(colon + 1));
                }
                catch (FormatException)
                {
                    throw new TokenError("invalid_client");
                }
            }
            var client = _options.Factory.Clients.FirstOrDefault(c => c.Enabled && c.ClientId == id);
            if (client == null || string.IsNullOrEmpty(secret) || !client.ClientSecrets.Any(s => s.Value == secret.Sha256()))
                throw new TokenError("invalid_client");
            return client;
        }

        private sealed class Resolver : IDependencyResolver
        {
            private readonly HttpContextBase _httpContext;

            internal Resolver(HttpContextBase httpContext)
            {
                _httpContext = httpContext;
            }

            public T Resolve<T>(string name = null)
            {
                // This stub's resolver can only resolve IOwinContext. IdentityServer3's resolver
                // hands out the services registered in its factory.
                if (typeof(T) == typeof(IOwinContext))
                    return (T)OwinAppHost.GetOwinContext(_httpContext);
                throw new InvalidOperationException("Not registered: " + typeof(T));
            }
        }

        private sealed class TokenError : Exception
        {
            internal TokenError(string error) : base(error)
            {
            }
        }
    }
}

namespace Owin
{
    public static class UseIdentityServerExtension
    {
        // Serves the token endpoint at <app>/connect/token (before the MVC and Web API routes).
        public static IAppBuilder UseIdentityServer(this IAppBuilder app, IdentityServerOptions options)
        {
            // Only the token endpoint is added in this stub. IdentityServer3 also serves
            // discovery, authorize, userinfo, revocation and its other endpoints, and none of them
            // exist here.
            RouteTable.Routes.Insert(0, new Route("connect/token", new TokenEndpoint(options)));
            return app;
        }
    }
}
