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
                if (!CurrentSessionContext.HasBind(Singleton.SessionFactory))
                    CurrentSessionContext.Bind(Singleton.SessionFactory.OpenSession());

                return Singleton.SessionFactory.GetCurrentSession();
            }
        }

        internal static void DisposeDbContextPerRequest()
        {
            ISession session = CurrentSessionContext.Unbind(Singleton.SessionFactory);

            if (session != null)
            {
                session.Close();
                session.Dispose();
            }
        }

    }
}
