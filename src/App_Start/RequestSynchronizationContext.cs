using System.Security.Principal;
using System.Threading;
using System.Web;

namespace CydeTia
{
    // What IIS's ASP.NET synchronization context does and Mono's System.Web lacks: the continuations of a request's async
    // code run with the request's HttpContext.Current and user (the code reads them after awaits: host config per user).
    // Mono keeps HttpContext.Current in call-context data that an execution context does not carry, so the request
    // threads do not flow theirs (MvcApplication.Application_BeginRequest) and continuations get the request's here.
    internal sealed class RequestSynchronizationContext : SynchronizationContext
    {
        private readonly HttpContext context;

        public RequestSynchronizationContext(HttpContext context)
        {
            this.context = context;
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            ThreadPool.QueueUserWorkItem(_ => Send(callback, state));
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            HttpContext previousContext = HttpContext.Current;
            IPrincipal previousUser = Thread.CurrentPrincipal;
            SynchronizationContext previous = Current;
            HttpContext.Current = context;
            if (context.User != null)
                Thread.CurrentPrincipal = context.User;
            SetSynchronizationContext(this);
            // the awaits made here capture no execution context either: running in one would hide HttpContext.Current
            AsyncFlowControl? flow = ExecutionContext.IsFlowSuppressed() ? (AsyncFlowControl?)null : ExecutionContext.SuppressFlow();
            try
            {
                callback(state);
            }
            finally
            {
                flow?.Undo();
                SetSynchronizationContext(previous);
                Thread.CurrentPrincipal = previousUser;
                HttpContext.Current = previousContext;
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
