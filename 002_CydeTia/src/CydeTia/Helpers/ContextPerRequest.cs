/*
 * Keeps one NHibernate session per request bound to the current session context: Session binds a
 * new one on first use, and DisposeDbContextPerRequest unbinds, closes and disposes it at the end.
 */
using NHibernate;
using NHibernate.Context;
using CydeTia.Models;

namespace CydeTia.Helpers
{
    class ContextPerRequest
    {
        internal static ISession Session
        {
            get
            {
                // CurrentSessionContext tracks bindings per factory, so each call here must yield
                // the same factory for the check, bind and lookup to agree.
                if (!CurrentSessionContext.HasBind(Hosting.HostConfigLoader.CreateSessionFactory()))
                    CurrentSessionContext.Bind(Hosting.HostConfigLoader.CreateSessionFactory().OpenSession());

                return Hosting.HostConfigLoader.CreateSessionFactory().GetCurrentSession();
            }
        }

        internal static ISession GetCurrentSession() => Session;

        internal static void DisposeDbContextPerRequest()
        {
            ISession session = CurrentSessionContext.Unbind(Hosting.HostConfigLoader.CreateSessionFactory());

            if (session != null)
            {
                session.Close();
                session.Dispose();
            }
        }

    }
}
