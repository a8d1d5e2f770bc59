using Hosting;
using NHibernate;
using NHibernate.Context;

namespace CydeTia.Sessions
{
    // The main line's per-request catalog session (the twin of CydeTia.Helpers.ContextPerRequest): a session of the
    // catalog factory that HostConfigLoader.CreateSessionFactory() builds, bound to the current request through
    // NHibernate's current_session_context_class, and closed by CloseSession() (at the end of the request).
    internal static class SessionHelper
    {
        internal static ISession CurrentSession()
        {
            SpatialTypeMapping.EnsureRegistered();
            ISessionFactory sessionFactory = HostConfigLoader.CreateSessionFactory();
            if (!CurrentSessionContext.HasBind(sessionFactory))
                CurrentSessionContext.Bind(sessionFactory.OpenSession());

            return sessionFactory.GetCurrentSession();
        }

        internal static void CloseSession()
        {
            ISessionFactory sessionFactory = HostConfigLoader.GetSessionFactory();
            if (sessionFactory == null)
                return;

            ISession session = CurrentSessionContext.Unbind(sessionFactory);
            if (session != null)
            {
                session.Close();
                session.Dispose();
            }
        }
    }
}
