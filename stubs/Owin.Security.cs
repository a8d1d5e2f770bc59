// Stand-in for Microsoft.Owin.Security, Microsoft.Owin.Security.Cookies and Microsoft.Owin.Security.OAuth (not served):
// the authentication manager (SignIn writes a sign-in cookie, SignOut deletes it), cookie authentication (the next request's
// cookie becomes HttpContext.User; the ticket is protected with System.Web's MachineKey as Katana does on System.Web), and the
// OAuth bearer provider interface with its contexts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Security;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;

namespace Microsoft.Owin.Security
{
    /// <summary>
    /// Only User, SignIn and SignOut are declared here; Katana's IAuthenticationManager also has
    /// AuthenticateAsync, Challenge, GetAuthenticationTypes and the response grant, challenge and
    /// revoke members.
    /// </summary>
    public interface IAuthenticationManager
    {
        ClaimsPrincipal User { get; }

        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);

        void SignIn(params ClaimsIdentity[] identities);

        void SignOut(params string[] authenticationTypes);
    }

    public class AuthenticationProperties
    {
        public bool IsPersistent { get; set; }

        public DateTimeOffset? IssuedUtc { get; set; }

        public DateTimeOffset? ExpiresUtc { get; set; }
    }

    public enum AuthenticationMode
    {
        Active,
        Passive
    }

    // The authentication manager of one request: sign-in and sign-out go to the cookie authentications the start-up registered.
    internal class AuthenticationManager : IAuthenticationManager
    {
        private readonly HttpContextBase _httpContext;

        internal AuthenticationManager(HttpContextBase httpContext)
        {
            _httpContext = httpContext;
        }

        public ClaimsPrincipal User => _httpContext.User as ClaimsPrincipal;

        public void SignIn(params ClaimsIdentity[] identities)
        {
            SignIn(new AuthenticationProperties(), identities);
        }

        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            foreach (var identity in identities)
            {
                foreach (var options in OwinAppHost.App.CookieAuthentications.Where(o => o.AuthenticationType == identity.AuthenticationType))
                {
                    // The cookie is set on the response at once in this stub; Katana's SignIn only
                    // records a response grant, which the cookie middleware turns into a cookie
                    // when the response headers go out.
                    CookieAuthenticationHandler.SignIn(_httpContext, options, identity, properties ?? new AuthenticationProperties());
                }
            }
        }

        public void SignOut(params string[] authenticationTypes)
        {
            foreach (var options in OwinAppHost.App.CookieAuthentications
                .Where(o => authenticationTypes == null || authenticationTypes.Length == 0 || authenticationTypes.Contains(o.AuthenticationType)))
            {
                CookieAuthenticationHandler.SignOut(_httpContext, options);
            }
        }
    }
}

namespace Microsoft.Owin.Security.Cookies
{
    public class CookieAuthenticationOptions
    {
        private string _cookieName;

        public string AuthenticationType { get; set; } = CookieAuthenticationDefaults.AuthenticationType;

        public AuthenticationMode AuthenticationMode { get; set; } = AuthenticationMode.Active;

        public string CookieName
        {
            get => _cookieName ?? CookieAuthenticationDefaults.CookiePrefix + AuthenticationType;
            set => _cookieName = value;
        }

        public string CookiePath { get; set; } = "/";

        public bool CookieHttpOnly { get; set; } = true;

        public TimeSpan ExpireTimeSpan { get; set; } = TimeSpan.FromDays(14);
    }

    public static class CookieAuthenticationDefaults
    {
        public const string AuthenticationType = "Cookies";

        public const string CookiePrefix = ".AspNet.";
    }

    // Writes and reads the sign-in cookie: the identity's claims and the ticket's times, protected (encrypted and signed)
    // with MachineKey. Set <machineKey> in Web.config for cookies that stay valid after the site restarts.
    internal static class CookieAuthenticationHandler
    {
        private const int FormatVersion = 1;

        internal static void SignIn(HttpContextBase httpContext, CookieAuthenticationOptions options, ClaimsIdentity identity, AuthenticationProperties properties)
        {
            var issued = properties.IssuedUtc ?? DateTimeOffset.UtcNow;
            var expires = properties.ExpiresUtc ?? issued.Add(options.ExpireTimeSpan);
            var cookie = new HttpCookie(options.CookieName, Protect(options, identity, issued, expires, properties.IsPersistent))
            {
                Path = options.CookiePath,
                HttpOnly = options.CookieHttpOnly,
                Secure = httpContext.Request.IsSecureConnection
            };
            if (properties.IsPersistent)
            {
                cookie.Expires = expires.UtcDateTime;
            }
            httpContext.Response.Cookies.Set(cookie);
        }

        internal static void SignOut(HttpContextBase httpContext, CookieAuthenticationOptions options)
        {
            httpContext.Response.Cookies.Set(new HttpCookie(options.CookieName, string.Empty)
            {
                Path = options.CookiePath,
                HttpOnly = options.CookieHttpOnly,
                Expires = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
            });
        }

        internal static void Authenticate(HttpContextBase httpContext, IEnumerable<CookieAuthenticationOptions> registrations)
        {
            // Only the first Active registration whose cookie unprotects sets the user, and the
            // loop returns there; in Katana each Active cookie middleware adds its identity to the
            // request's principal.
            foreach (var options in registrations.Where(o => o.AuthenticationMode == AuthenticationMode.Active))
            {
                var cookie = httpContext.Request.Cookies[options.CookieName];
                if (cookie == null || string.IsNullOrEmpty(cookie.Value))
                {
                    continue;
                }
                // The cookie is never reissued as it ages here, so it lapses at the expiry fixed
                // at sign-in; Katana's cookie options renew it by default (SlidingExpiration) once
                // more than half its lifetime has passed.
                var identity = Unprotect(options, cookie.Value);
                if (identity == null)
                {
                    continue;
                }
                var principal = new ClaimsPrincipal(identity);
                httpContext.User = principal;
                Thread.CurrentPrincipal = principal;
                return;
            }
        }

        private static string[] Purposes(CookieAuthenticationOptions options) =>
            new[] { "Microsoft.Owin.Security.Cookies.CookieAuthenticationMiddleware", options.AuthenticationType, "v1" };

        private static string Protect(CookieAuthenticationOptions options, ClaimsIdentity identity, DateTimeOffset issued, DateTimeOffset expires, bool isPersistent)
        {
            using (var buffer = new MemoryStream())
            {
                using (var writer = new BinaryWriter(buffer))
                {
                    // The payload layout is this stub's own, not Katana's ticket serializer, so
                    // cookies issued by Katana do not read back here even under the same machine
                    // key.
                    writer.Write(FormatVersion);
                    writer.Write(identity.AuthenticationType ?? string.Empty);
                    writer.Write(identity.NameClaimType ?? string.Empty);
                    writer.Write(identity.RoleClaimType ?? string.Empty);
                    var claims = identity.Claims.ToList();
                    writer.Write(claims.Count);
                    foreach (var claim in claims)
                    {
                        writer.Write(claim.Type ?? string.Empty);
                        writer.Write(claim.Value ?? string.Empty);
                        writer.Write(claim.ValueType ?? string.Empty);
                        writer.Write(claim.Issuer ?? string.Empty);
                    }
                    writer.Write(issued.UtcTicks);
                    writer.Write(expires.UtcTicks);
                    writer.Write(isPersistent);
                }
                return Base64UrlEncode(MachineKey.Protect(buffer.ToArray(), Purposes(options)));
            }
        }

        private static ClaimsIdentity Unprotect(CookieAuthenticationOptions options, string value)
        {
            try
            {
                var data = MachineKey.Unprotect(Base64UrlDecode(value), Purposes(options));
                if (data == null)
                {
                    return null;
                }
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    if (reader.ReadInt32() != FormatVersion)
                    {
                        return null;
                    }
                    var authenticationType = reader.ReadString();
                    var nameClaimType = reader.ReadString();
                    var roleClaimType = reader.ReadString();
                    var count = reader.ReadInt32();
                    var claims = new List<Claim>(count);
                    for (int i = 0; i < count; i++)
                    {
                        var type = reader.ReadString();
                        var claimValue = reader.ReadString();
                        var valueType = reader.ReadString();
                        var issuer = reader.ReadString();
                        claims.Add(new Claim(type, claimValue, valueType, issuer));
                    }
                    reader.ReadInt64();
                    var expires = new DateTimeOffset(reader.ReadInt64(), TimeSpan.Zero);
                    if (expires < DateTimeOffset.UtcNow)
                    {
                        return null;
                    }
                    return new ClaimsIdentity(claims, authenticationType, nameClaimType, roleClaimType);
                }
            }
            catch (Exception)
            {
                // A cookie that does not decrypt or verify (tampered, or made with other keys) authenticates nobody.
                return null;
            }
        }

        private static string Base64UrlEncode(byte[] data) =>
            Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static byte[] Base64UrlDecode(string text)
        {
            var s = text.Replace('-', '+').Replace('_', '/');
            switch (s.Length % 4)
            {
                case 2: s += "=="; break;
                case 3: s += "="; break;
            }
            return Convert.FromBase64String(s);
        }
    }
}

namespace Microsoft.Owin.Security.OAuth
{
    public interface IOAuthBearerAuthenticationProvider
    {
        Task RequestToken(OAuthRequestTokenContext context);

        Task ValidateIdentity(OAuthValidateIdentityContext context);

        Task ApplyChallenge(OAuthChallengeContext context);
    }

    public abstract class BaseContext
    {
        protected BaseContext(IOwinContext context)
        {
            OwinContext = context;
        }

        public IOwinContext OwinContext { get; }

        public IOwinRequest Request => OwinContext.Request;
    }

    // The bearer token of a request: the provider may set it from elsewhere than the Authorization header.
    public class OAuthRequestTokenContext : BaseContext
    {
        public OAuthRequestTokenContext(IOwinContext context, string token) : base(context)
        {
            Token = token;
        }

        public string Token { get; set; }
    }

    public class OAuthValidateIdentityContext : BaseContext
    {
        /// <summary>
        /// Only the identity is carried in this stub; Katana's context also holds the ticket and
        /// offers Validated, Rejected and SetError, none of which exist here.
        /// </summary>
        public OAuthValidateIdentityContext(IOwinContext context, ClaimsIdentity identity) : base(context)
        {
            Identity = identity;
        }

        public ClaimsIdentity Identity { get; }
    }

    public class OAuthChallengeContext : BaseContext
    {
        public OAuthChallengeContext(IOwinContext context, string challenge) : base(context)
        {
            Challenge = challenge;
        }

        public string Challenge { get; }
    }
}

namespace Owin
{
    public static class CookieAuthenticationExtensions
    {
        // Registers cookie sign-in: SignIn of an identity of options.AuthenticationType writes the cookie, and each
        // request's cookie is read back into HttpContext.User (OwinHttpModule / OwinAppHost.AuthenticateRequest).
        public static IAppBuilder UseCookieAuthentication(this IAppBuilder app, CookieAuthenticationOptions options)
        {
            ((OwinApp)app).CookieAuthentications.Add(options);
            return app;
        }
    }
}
