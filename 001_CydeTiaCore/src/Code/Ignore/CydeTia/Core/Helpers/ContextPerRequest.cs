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

        internal static ISession Session => GetCurrentSession();

        internal static ISession GetCurrentSession()
        {
            if (!CurrentSessionContext.HasBind(Hosting.HostConfigLoader.CreateSessionFactory()))
                if (Hosting.HostConfigLoader.CreateSessionFactory() != null)
                {
                    CurrentSessionContext.Bind(Hosting.HostConfigLoader.CreateSessionFactory().OpenSession());
                }
            return Hosting.HostConfigLoader.CreateSessionFactory().GetCurrentSession();
        }

        public static void DisposeDbContextPerRequest()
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
