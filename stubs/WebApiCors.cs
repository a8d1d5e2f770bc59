// Stand-in for System.Web.Http.Cors of Microsoft.AspNet.WebApi.Cors (not served): config.EnableCors(new EnableCorsAttribute(origins,
// headers, methods)) makes every Web API request from an allowed Origin get Access-Control-Allow-* headers, and answers
// preflight OPTIONS requests (400 when the origin, method or headers are not allowed). Calling EnableCors again (after the
// origin list changes) replaces the policy; the message handler is added once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Cors;

namespace System.Web.Http.Cors
{
    /// <summary>
    /// Unlike the library's CorsPolicy, this one has no ExposedHeaders list, so no
    /// Access-Control-Expose-Headers header is ever sent.
    /// </summary>
    public class CorsPolicy
    {
        public bool AllowAnyOrigin { get; set; }

        public bool AllowAnyHeader { get; set; }

        public bool AllowAnyMethod { get; set; }

        public IList<string> Origins { get; } = new List<string>();

        public IList<string> Headers { get; } = new List<string>();

        public IList<string> Methods { get; } = new List<string>();

        public bool SupportsCredentials { get; set; }

        public long? PreflightMaxAge { get; set; }
    }

    public interface ICorsPolicyProvider
    {
        Task<CorsPolicy> GetCorsPolicyAsync(HttpRequestMessage request, CancellationToken cancellationToken);
    }

    /// <summary>
    /// In this stub the attribute acts only through EnableCors on the configuration. Placed on a
    /// controller or action it changes nothing, whereas Web API CORS would read it to pick a
    /// per-controller or per-action policy.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class EnableCorsAttribute : Attribute, ICorsPolicyProvider
    {
        private readonly CorsPolicy _policy = new CorsPolicy();

        // Each argument is "*" or a comma-separated list.
        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            if (string.IsNullOrEmpty(origins))
            {
                throw new ArgumentException("The origins value cannot be null or empty.", nameof(origins));
            }
            _policy.AllowAnyOrigin = Fill(origins, _policy.Origins);
            _policy.AllowAnyHeader = Fill(headers, _policy.Headers);
            _policy.AllowAnyMethod = Fill(methods, _policy.Methods);
        }

        public bool SupportsCredentials
        {
            get => _policy.SupportsCredentials;
            set => _policy.SupportsCredentials = value;
        }

        public long PreflightMaxAge
        {
            get => _policy.PreflightMaxAge ?? -1;
            set => _policy.PreflightMaxAge = value;
        }

        private static bool Fill(string list, IList<string> into)
        {
            if (string.IsNullOrEmpty(list) || list == "*")
            {
                return list == "*";
            }
            foreach (var item in list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                into.Add(item);
            }
            return false;
        }

        public Task<CorsPolicy> GetCorsPolicyAsync(HttpRequestMessage request, CancellationToken cancellationToken) => Task.FromResult(_policy);
    }

    public class CorsMessageHandler : DelegatingHandler
    {
        internal const string ProviderKey = "MS_CorsPolicyProvider";

        private readonly HttpConfiguration _configuration;

        public CorsMessageHandler(HttpConfiguration configuration)
        {
            _configuration = configuration;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            IEnumerable<string> origins;
            object provider;
            // The same configuration-wide provider answers every request, with no lookup of
            // attributes on the target controller or action as in Web API CORS. Requests without
            // an Origin header, or made before EnableCors, pass through untouched.
            if (!request.Headers.TryGetValues("Origin", out origins) ||
                !_configuration.Properties.TryGetValue(ProviderKey, out provider))
            {
                return await base.SendAsync(request, cancellationToken);
            }
            var origin = origins.First();
            var policy = await ((ICorsPolicyProvider)provider).GetCorsPolicyAsync(request, cancellationToken);
            IEnumerable<string> requestedMethods;
            if (request.Method == HttpMethod.Options && request.Headers.TryGetValues("Access-Control-Request-Method", out requestedMethods))
            {
                return Preflight(request, policy, origin, requestedMethods.First());
            }
            var response = await base.SendAsync(request, cancellationToken);
            if (response != null && OriginAllowed(policy, origin))
            {
                AddOriginHeaders(response, policy, origin);
            }
            return response;
        }

        private static HttpResponseMessage Preflight(HttpRequestMessage request, CorsPolicy policy, string origin, string method)
        {
            IEnumerable<string> headerValues;
            var requestedHeaders = request.Headers.TryGetValues("Access-Control-Request-Headers", out headerValues)
                ? headerValues.SelectMany(v => v.Split(',')).Select(h => h.Trim()).Where(h => h.Length > 0).ToList()
                : new List<string>();
            string error = null;
            if (!OriginAllowed(policy, origin))
            {
                error = string.Format("The origin '{0}' is not allowed.", origin);
            }
            else if (!policy.AllowAnyMethod && !policy.Methods.Contains(method, StringComparer.OrdinalIgnoreCase))
            {
                error = string.Format("The method '{0}' is not allowed.", method);
            }
            else if (!policy.AllowAnyHeader && requestedHeaders.Any(h => !policy.Headers.Contains(h, StringComparer.OrdinalIgnoreCase)))
            {
                error = string.Format("The collection of headers '{0}' is not allowed.", string.Join(",", requestedHeaders));
            }
            if (error != null)
            {
                return request.CreateErrorResponse(HttpStatusCode.BadRequest, error);
            }
            var response = new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request };
            AddOriginHeaders(response, policy, origin);
            response.Headers.TryAddWithoutValidation("Access-Control-Allow-Methods", method);
            if (requestedHeaders.Count > 0)
            {
                response.Headers.TryAddWithoutValidation("Access-Control-Allow-Headers", string.Join(",", requestedHeaders));
            }
            if (policy.PreflightMaxAge.HasValue && policy.PreflightMaxAge >= 0)
            {
                response.Headers.TryAddWithoutValidation("Access-Control-Max-Age", policy.PreflightMaxAge.Value.ToString());
            }
            return response;
        }

        private static bool OriginAllowed(CorsPolicy policy, string origin) =>
            policy.AllowAnyOrigin || policy.Origins.Contains(origin, StringComparer.OrdinalIgnoreCase);

        private static void AddOriginHeaders(HttpResponseMessage response, CorsPolicy policy, string origin)
        {
            response.Headers.TryAddWithoutValidation("Access-Control-Allow-Origin",
                policy.AllowAnyOrigin && !policy.SupportsCredentials ? "*" : origin);
            if (policy.SupportsCredentials)
            {
                response.Headers.TryAddWithoutValidation("Access-Control-Allow-Credentials", "true");
            }
        }
    }
}

namespace System.Web.Http
{
    public static class CorsHttpConfigurationExtensions
    {
        // Sets the policy for every Web API request (replacing an earlier one) and adds the CORS message handler once.
        public static void EnableCors(this HttpConfiguration httpConfiguration, ICorsPolicyProvider defaultPolicyProvider)
        {
            if (defaultPolicyProvider != null)
            {
                httpConfiguration.Properties[CorsMessageHandler.ProviderKey] = defaultPolicyProvider;
            }
            if (!httpConfiguration.MessageHandlers.OfType<CorsMessageHandler>().Any())
            {
                httpConfiguration.MessageHandlers.Add(new CorsMessageHandler(httpConfiguration));
            }
        }
    }
}
