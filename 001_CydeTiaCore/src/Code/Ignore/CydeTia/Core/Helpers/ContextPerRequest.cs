/*
 * Keeps one NHibernate session bound to the current session context of Singleton.SessionFactory.
 * GetCurrentSession opens and binds a session on first use and returns the bound one on later
 * calls. DisposeDbContextPerRequest unbinds, closes and disposes it; until it is called, the
 * session stays bound.
 */
using CydeTia.Models;
using Licensing2;
using NHibernate;
using NHibernate.Context;
using System.ComponentModel;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public static class ContextPerRequest
    {
        static ContextPerRequest()
        {
            LicenseManager.Validate(typeof(ContextPerRequest));
        }

        internal static ISession GetCurrentSession()
        {
            // A session is bound only when none is bound yet, so repeated calls share one session.
            if (!CurrentSessionContext.HasBind(Singleton.SessionFactory))
                if (Singleton.SessionFactory != null)
                {
                    CurrentSessionContext.Bind(Singleton.SessionFactory.OpenSession());
                }
            return Singleton.SessionFactory.GetCurrentSession();
        }

        public static void DisposeDbContextPerRequest()
        {
            // Unbind returns null when nothing was bound, and then nothing is closed.
            ISession session = CurrentSessionContext.Unbind(Singleton.SessionFactory);
            if (session != null)
            {
                session.Close();
                session.Dispose();
            }
        }
    }
}
