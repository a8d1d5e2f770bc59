// Stand-in for Owin, Microsoft.Owin and Microsoft.Owin.Host.SystemWeb (Katana; Microsoft.Owin needs Owin, which is not served):
// the per-request OWIN context over System.Web (HttpContext.GetOwinContext(), kept in HttpContext.Items), its Get/Set
// environment, the request's query string and form, the authentication manager, and the application builder on which
// the start-up registers per-request objects (CreatePerOwinContext), cookie sign-in (UseCookieAuthentication) and the
// SignalR endpoint (MapSignalR), and other authentications (bearer tokens). OwinHttpModule (or OwinAppHost.AuthenticateRequest/EndRequest from Global.asax) runs it.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Owin;
using Microsoft.Owin.Host.SystemWeb;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }
}

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }

        IOwinRequest Request { get; }

        IAuthenticationManager Authentication { get; }

        T Get<T>(string key);

        IOwinContext Set<T>(string key, T value);
    }

    public interface IOwinRequest
    {
        IOwinContext Context { get; }

        QueryString QueryString { get; }

        string ContentType { get; }

        Task<IFormCollection> ReadFormAsync();
    }

    public interface IReadableStringCollection : IEnumerable<KeyValuePair<string, string[]>>
    {
        // The values of the key joined with commas, null when the key is absent.
        string this[string key] { get; }

        string Get(string key);

        IList<string> GetValues(string key);
    }

    public interface IFormCollection : IReadableStringCollection
    {
    }

    // The escaped query string of the request without the leading '?'.
    public struct QueryString
    {
        public QueryString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public bool HasValue => !string.IsNullOrWhiteSpace(Value);

        /// <summary>
        /// The value comes back without a leading '?', unlike Katana's QueryString, whose ToString
        /// puts '?' before a value that is present.
        /// </summary>
        public override string ToString() => Value ?? string.Empty;
    }

    public class FormCollection : IFormCollection
    {
        private readonly IDictionary<string, string[]> _store;

        public FormCollection(IDictionary<string, string[]> store)
        {
            _store = new Dictionary<string, string[]>(store, StringComparer.OrdinalIgnoreCase);
        }

        public string this[string key] => Get(key);

        public string Get(string key)
        {
            string[] values;
            return _store.TryGetValue(key, out values) ? string.Join(",", values) : null;
        }

        public IList<string> GetValues(string key)
        {
            string[] values;
            return _store.TryGetValue(key, out values) ? values : null;
        }

        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() => _store.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // The OWIN context of one System.Web request.
    public class OwinContext : IOwinContext
    {
        private readonly HttpContextBase _httpContext;

        public OwinContext(HttpContextBase httpContext)
        {
            _httpContext = httpContext;
            Environment = new ConcurrentDictionary<string, object>(StringComparer.Ordinal);
            // This is the only key the environment starts with. The owin.* request keys that
            // Katana's System.Web host fills in are absent here, so Get of them gives default
            // unless a factory or Set supplies them.
            Environment["System.Web.HttpContextBase"] = httpContext;
            Request = new OwinRequest(this, httpContext);
            Authentication = new AuthenticationManager(httpContext);
        }

        public IDictionary<string, object> Environment { get; }

        public IOwinRequest Request { get; }

        public IAuthenticationManager Authentication { get; }

        // A value of the environment; a per-request object registered at start (CreatePerOwinContext) is made on first use.
        public T Get<T>(string key)
        {
            object value;
            if (Environment.TryGetValue(key, out value))
            {
                return (T)value;
            }
            Func<IOwinContext, object> factory;
            if (OwinAppHost.App.PerContextFactories.TryGetValue(key, out factory))
            {
                value = factory(this);
                Environment[key] = value;
                if (value is IDisposable disposable)
                {
                    Created.Add(disposable);
                }
                return (T)value;
            }
            return default(T);
        }

        public IOwinContext Set<T>(string key, T value)
        {
            Environment[key] = value;
            return this;
        }

        internal List<IDisposable> Created { get; } = new List<IDisposable>();

        internal HttpContextBase HttpContext => _httpContext;
    }

    internal class OwinRequest : IOwinRequest
    {
        private readonly HttpContextBase _httpContext;
        private IFormCollection _form;

        internal OwinRequest(IOwinContext context, HttpContextBase httpContext)
        {
            Context = context;
            _httpContext = httpContext;
        }

        public IOwinContext Context { get; }

        public QueryString QueryString
        {
            get
            {
                var query = _httpContext.Request.Url.Query;
                return new QueryString(query.StartsWith("?") ? query.Substring(1) : query);
            }
        }

        public string ContentType => _httpContext.Request.ContentType;

        // The form fields of the request body (urlencoded or multipart), read once.
        public Task<IFormCollection> ReadFormAsync()
        {
            if (_form == null)
            {
                NameValueCollection form = _httpContext.Request.Form;
                var store = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                foreach (string key in form.AllKeys.Where(k => k != null))
                {
                    store[key] = form.GetValues(key);
                }
                _form = new FormCollection(store);
            }
            return Task.FromResult(_form);
        }
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    // The application builder that the start-up configures once (OwinAppHost.Configure).
    public sealed class OwinApp : global::Owin.IAppBuilder
    {
        public IDictionary<string, object> Properties { get; } = new ConcurrentDictionary<string, object>();

        internal ConcurrentDictionary<string, Func<IOwinContext, object>> PerContextFactories { get; } =
            new ConcurrentDictionary<string, Func<IOwinContext, object>>(StringComparer.Ordinal);

        internal List<CookieAuthenticationOptions> CookieAuthentications { get; } = new List<CookieAuthenticationOptions>();

        // Other authentications (bearer tokens), run after the cookie on each request.
        internal List<Action<HttpContextBase>> Authentications { get; } = new List<Action<HttpContextBase>>();
    }

    public static class OwinAppHost
    {
        internal const string ContextKey = "owin.Context";

        public static OwinApp App { get; } = new OwinApp();

        // Runs the start-up (what an OWIN Startup.Configuration(IAppBuilder) did) against the site's builder.
        public static void Configure(Action<global::Owin.IAppBuilder> startup)
        {
            startup(App);
        }

        public static IOwinContext GetOwinContext(HttpContextBase httpContext)
        {
            // When the request has no context yet, a new one is made and stored. Katana's
            // GetOwinContext throws InvalidOperationException when no OWIN environment is found.
            var context = httpContext.Items[ContextKey] as IOwinContext;
            if (context == null)
            {
                context = new OwinContext(httpContext);
                httpContext.Items[ContextKey] = context;
            }
            return context;
        }

        // Reads the sign-in cookie of the request and makes its identity the request's user.
        public static void AuthenticateRequest(HttpContext httpContext)
        {
            var context = new HttpContextWrapper(httpContext);
            CookieAuthenticationHandler.Authenticate(context, App.CookieAuthentications);
            foreach (var authenticate in App.Authentications)
            {
                authenticate(context);
            }
        }

        // Disposes the per-request objects made for the request (database contexts, user managers).
        public static void EndRequest(HttpContext httpContext)
        {
            var context = httpContext.Items[ContextKey] as OwinContext;
            if (context == null)
            {
                return;
            }
            httpContext.Items.Remove(ContextKey);
            foreach (var disposable in Enumerable.Reverse(context.Created))
            {
                disposable.Dispose();
            }
        }
    }

    // Web.config: <system.web><httpModules><add name="Owin" type="Microsoft.Owin.Host.SystemWeb.OwinHttpModule, CydeTia.Stubs" />
    public sealed class OwinHttpModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) => OwinAppHost.AuthenticateRequest(((HttpApplication)sender).Context);
            application.EndRequest += (sender, e) => OwinAppHost.EndRequest(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }
    }
}

namespace System.Web
{
    public static class HttpContextExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContext context)
        {
            return OwinAppHost.GetOwinContext(new HttpContextWrapper(context));
        }
    }

    public static class HttpContextBaseExtensions
    {
        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            return OwinAppHost.GetOwinContext(context);
        }
    }
}
