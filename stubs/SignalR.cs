// Stand-in for the ASP.NET SignalR 2 server, Microsoft.AspNet.SignalR (its Core package needs Microsoft.Owin.Security, which is
// not served). Hubs are invoked over plain HTTP, and what a hub sends to a client, a group or a connection is kept per
// connection until that client reads it:
//   POST /signalr/negotiate                     -> {"ConnectionId": "..."}            a new connection id
//   POST /signalr/{hub}/{method}?connectionId=X  body: JSON array of the arguments, or {"connectionId": "X", "args": [...]}
//                                                -> {"ConnectionId": "X", "Result": ...} (status 500 and "Error" when it throws)
//   GET  /signalr/messages?connectionId=X        -> [{"Hub": "ProgressHub", "Method": "log", "Args": [...]}, ...] (then emptied)
// Hub and method names match without regard to case (the JavaScript client calls progressHub.importService).
// The start-up maps the endpoint with app.MapSignalR() (Owin.OwinExtensions).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hosting;
using Microsoft.AspNet.SignalR.Infrastructure;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.AspNet.SignalR
{
    public interface IHub : IDisposable
    {
        HubCallerContext Context { get; set; }

        IHubCallerConnectionContext<dynamic> Clients { get; set; }

        IGroupManager Groups { get; set; }
    }

    public abstract class Hub : IHub
    {
        public HubCallerContext Context { get; set; }

        public IHubCallerConnectionContext<dynamic> Clients { get; set; }

        public IGroupManager Groups { get; set; }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        /// <summary>
        /// Only the connection id is kept here; SignalR's HubCallerContext also carries the
        /// request, the user, the headers, the query string and the cookies of the call.
        /// </summary>
        public string ConnectionId { get; }
    }

    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);

        Task Remove(string connectionId, string groupName);
    }

    public interface IHubConnectionContext<T>
    {
        T All { get; }

        T Client(string connectionId);

        T Group(string groupName, params string[] excludeConnectionIds);
    }

    public interface IHubCallerConnectionContext<T> : IHubConnectionContext<T>
    {
        /// <summary>
        /// The caller context here offers only Caller, All, Client and Group; SignalR's version
        /// also offers Others, OthersInGroup, OthersInGroups, AllExcept, Clients, Groups and Users.
        /// </summary>
        T Caller { get; }
    }

    public interface IHubContext
    {
        IHubConnectionContext<dynamic> Clients { get; }

        IGroupManager Groups { get; }
    }

    public static class GlobalHost
    {
        public static IConnectionManager ConnectionManager { get; } = new ConnectionManager();
    }
}

namespace Microsoft.AspNet.SignalR.Infrastructure
{
    public interface IConnectionManager
    {
        IHubContext GetHubContext<T>() where T : IHub;

        IHubContext GetHubContext(string hubName);
    }

    internal sealed class ConnectionManager : IConnectionManager
    {
        /// <summary>
        /// The hub is named here by its class name alone; SignalR's GetHubContext&lt;T&gt; uses the
        /// name from a [HubName] attribute when the class has one.
        /// </summary>
        public IHubContext GetHubContext<T>() where T : IHub => GetHubContext(typeof(T).Name);

        public IHubContext GetHubContext(string hubName) => new HubContext(hubName);
    }

    internal sealed class HubContext : IHubContext
    {
        internal HubContext(string hubName)
        {
            Clients = new HubConnectionContext(hubName, null);
            Groups = new GroupManager(hubName);
        }

        public IHubConnectionContext<dynamic> Clients { get; }

        public IGroupManager Groups { get; }
    }

    internal sealed class GroupManager : IGroupManager
    {
        private readonly string _hubName;

        internal GroupManager(string hubName)
        {
            _hubName = hubName;
        }

        public Task Add(string connectionId, string groupName)
        {
            MessageStore.Join(_hubName, groupName, connectionId);
            return Task.FromResult(0);
        }

        public Task Remove(string connectionId, string groupName)
        {
            MessageStore.Leave(_hubName, groupName, connectionId);
            return Task.FromResult(0);
        }
    }

    // The clients of a hub as seen from a hub method (callerId set) or from outside (GetHubContext).
    internal sealed class HubConnectionContext : IHubCallerConnectionContext<object>
    {
        private readonly string _hubName;
        private readonly string _callerId;

        internal HubConnectionContext(string hubName, string callerId)
        {
            _hubName = hubName;
            _callerId = callerId;
        }

        /// <summary>
        /// All here reaches every open connection of the store, whichever hub it uses and whether
        /// or not it has a group.
        /// </summary>
        public dynamic All => new ClientProxy(_hubName, () => MessageStore.AllConnections());

        public dynamic Caller => Client(_callerId);

        public dynamic Client(string connectionId) => new ClientProxy(_hubName, () => new[] { connectionId });

        public dynamic Group(string groupName, params string[] excludeConnectionIds) =>
            new ClientProxy(_hubName, () => MessageStore.Members(_hubName, groupName).Except(excludeConnectionIds ?? new string[0]));
    }

    // Any method called on it is a message to its connections: {"Hub", "Method", "Args"}.
    internal sealed class ClientProxy : DynamicObject
    {
        private readonly string _hubName;
        private readonly Func<IEnumerable<string>> _connections;

        internal ClientProxy(string hubName, Func<IEnumerable<string>> connections)
        {
            _hubName = hubName;
            _connections = connections;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            MessageStore.Send(_connections(), _hubName, binder.Name, args);
            // The proxy puts the message in the queues at once and hands back a finished task,
            // with no transport behind it.
            result = Task.FromResult(0);
            return true;
        }
    }

    internal static class MessageStore
    {
        // As SignalR's default message buffer: a connection keeps its last 1000 unread messages.
        private const int BufferSize = 1000;

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });

        private static readonly ConcurrentDictionary<string, Queue<JObject>> Queues =
            new ConcurrentDictionary<string, Queue<JObject>>(StringComparer.Ordinal);

        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> Groups =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, byte>>(StringComparer.Ordinal);

        private static string GroupKey(string hubName, string groupName) => hubName.ToLowerInvariant() + "." + groupName;

        internal static string NewConnection()
        {
            var id = Guid.NewGuid().ToString();
            Queues.TryAdd(id, new Queue<JObject>());
            return id;
        }

        internal static IEnumerable<string> AllConnections() => Queues.Keys.ToList();

        internal static void Join(string hubName, string groupName, string connectionId)
        {
            Groups.GetOrAdd(GroupKey(hubName, groupName), k => new ConcurrentDictionary<string, byte>(StringComparer.Ordinal))[connectionId] = 0;
        }

        internal static void Leave(string hubName, string groupName, string connectionId)
        {
            ConcurrentDictionary<string, byte> members;
            byte ignored;
            if (Groups.TryGetValue(GroupKey(hubName, groupName), out members))
            {
                members.TryRemove(connectionId, out ignored);
            }
        }

        internal static IEnumerable<string> Members(string hubName, string groupName)
        {
            ConcurrentDictionary<string, byte> members;
            return Groups.TryGetValue(GroupKey(hubName, groupName), out members) ? members.Keys.ToList() : new List<string>();
        }

        internal static void Send(IEnumerable<string> connectionIds, string hubName, string method, object[] args)
        {
            var message = new JObject
            {
                ["Hub"] = hubName,
                ["Method"] = method,
                ["Args"] = JArray.FromObject(args ?? new object[0], Serializer)
            };
            foreach (var connectionId in connectionIds.Where(c => c != null))
            {
                var queue = Queues.GetOrAdd(connectionId, k => new Queue<JObject>());
                lock (queue)
                {
                    queue.Enqueue((JObject)message.DeepClone());
                    while (queue.Count > BufferSize)
                    {
                        queue.Dequeue();
                    }
                }
            }
        }

        // The connection's unread messages, oldest first; they are read once.
        internal static JArray Drain(string connectionId)
        {
            var result = new JArray();
            Queue<JObject> queue;
            if (connectionId != null && Queues.TryGetValue(connectionId, out queue))
            {
                lock (queue)
                {
                    while (queue.Count > 0)
                    {
                        result.Add(queue.Dequeue());
                    }
                }
            }
            return result;
        }
    }
}

namespace Microsoft.AspNet.SignalR.Hosting
{
    // The /signalr endpoint: negotiate, hub method calls, and reading a connection's messages.
    public sealed class HubDispatcherHandler : HttpTaskAsyncHandler
    {
        private static readonly Lazy<Dictionary<string, Type>> Hubs = new Lazy<Dictionary<string, Type>>(FindHubs);

        private readonly string _operation;

        public HubDispatcherHandler(string operation)
        {
            _operation = operation ?? string.Empty;
        }

        public override bool IsReusable => false;

        public override async Task ProcessRequestAsync(HttpContext context)
        {
            var segments = _operation.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 1 && segments[0].Equals("negotiate", StringComparison.OrdinalIgnoreCase))
            {
                Write(context, 200, new JObject { ["ConnectionId"] = MessageStore.NewConnection() });
                return;
            }
            if (segments.Length == 1 && segments[0].Equals("messages", StringComparison.OrdinalIgnoreCase))
            {
                Write(context, 200, MessageStore.Drain(context.Request.QueryString["connectionId"]));
                return;
            }
            if (segments.Length != 2 || context.Request.HttpMethod != "POST")
            {
                Write(context, 404, new JObject { ["Error"] = "Unknown SignalR operation '" + _operation + "'." });
                return;
            }
            await InvokeAsync(context, segments[0], segments[1]);
        }

        private static async Task InvokeAsync(HttpContext context, string hubName, string methodName)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
            {
                body = reader.ReadToEnd();
            }
            var token = string.IsNullOrWhiteSpace(body) ? new JArray() : JToken.Parse(body);
            var args = token as JArray ?? token["args"] as JArray ?? new JArray();
            var connectionId = context.Request.QueryString["connectionId"] ?? (string)(token as JObject)?["connectionId"] ?? MessageStore.NewConnection();
            var response = new JObject { ["ConnectionId"] = connectionId };

            Type hubType;
            if (!Hubs.Value.TryGetValue(hubName, out hubType))
            {
                response["Error"] = "'" + hubName + "' Hub could not be resolved.";
                Write(context, 404, response);
                return;
            }
            var method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.DeclaringType != typeof(Hub) && m.DeclaringType != typeof(object) &&
                                     m.Name.Equals(methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Count);
            if (method == null)
            {
                response["Error"] = "'" + methodName + "' method could not be resolved on hub '" + hubName + "' with " + args.Count + " arguments.";
                Write(context, 404, response);
                return;
            }
            try
            {
                var parameters = method.GetParameters();
                var values = parameters.Select((p, i) => args[i].ToObject(p.ParameterType)).ToArray();
                using (var hub = (IHub)Activator.CreateInstance(hubType))
                {
                    hub.Context = new HubCallerContext(connectionId);
                    hub.Clients = new HubConnectionContext(hubType.Name, connectionId);
                    hub.Groups = new GroupManager(hubType.Name);
                    var result = method.Invoke(hub, values);
                    if (result is Task task)
                    {
                        await task;
                        var resultProperty = task.GetType().GetProperty("Result");
                        result = method.ReturnType.IsGenericType ? resultProperty?.GetValue(task) : null;
                    }
                    // Results are serialized with Json.NET's default settings here, not with the
                    // settings of the SignalR dependency resolver.
                    response["Result"] = result == null ? JValue.CreateNull() : JToken.FromObject(result);
                }
                Write(context, 200, response);
            }
            catch (Exception e)
            {
                while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                // The inner exception's message always goes back to the client here; SignalR sends
                // a generic error message unless detailed errors are enabled in the hub
                // configuration or the exception is a HubException.
                response["Error"] = e.Message;
                Write(context, 500, response);
            }
        }

        private static void Write(HttpContext context, int status, JToken json)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.Write(json.ToString(Formatting.None));
        }

        // The hub classes of the assemblies that can declare one (those that reference this one).
        private static Dictionary<string, Type> FindHubs()
        {
            var hubs = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            var stubs = typeof(IHub).Assembly.GetName().Name;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == stubs)))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types)
                {
                    try
                    {
                        if (type.IsPublic && !type.IsAbstract && typeof(IHub).IsAssignableFrom(type))
                        {
                            // Hubs are registered under their class name only; SignalR also
                            // honours a [HubName] attribute. A second class with the same name in
                            // any case replaces the first here.
                            hubs[type.Name] = type;
                        }
                    }
                    catch (Exception e) when (e is TypeLoadException || e is FileNotFoundException || e is FileLoadException)
                    {
                        // A type whose fields need an assembly that is not here is no hub.
                    }
                }
            }
            return hubs;
        }
    }

    // Matches ~/signalr/...; it makes no links (MVC's URL generation passes over it).
    public sealed class HubRoute : RouteBase, IRouteHandler
    {
        private readonly string _prefix;

        public HubRoute(string path)
        {
            _prefix = "~/" + path.Trim('/') + "/";
        }

        public override RouteData GetRouteData(HttpContextBase httpContext)
        {
            var path = httpContext.Request.AppRelativeCurrentExecutionFilePath + (httpContext.Request.PathInfo ?? string.Empty);
            if (!(path + "/").StartsWith(_prefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            var data = new RouteData(this, this);
            data.Values["operation"] = path.Length > _prefix.Length ? path.Substring(_prefix.Length) : string.Empty;
            return data;
        }

        public override VirtualPathData GetVirtualPath(RequestContext requestContext, RouteValueDictionary values) => null;

        public IHttpHandler GetHttpHandler(RequestContext requestContext) =>
            new HubDispatcherHandler(requestContext.RouteData.Values["operation"] as string);
    }
}

namespace Owin
{
    public static class OwinExtensions
    {
        // Maps the hubs at /signalr (before the MVC and Web API routes).
        public static IAppBuilder MapSignalR(this IAppBuilder app)
        {
            // The app builder is returned unchanged and a System.Web route is added instead;
            // SignalR's MapSignalR adds its middleware to the OWIN pipeline at /signalr.
            RouteTable.Routes.Insert(0, new HubRoute("signalr"));
            return app;
        }
    }
}
