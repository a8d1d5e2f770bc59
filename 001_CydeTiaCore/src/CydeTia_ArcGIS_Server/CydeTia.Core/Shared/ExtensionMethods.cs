/*
 * Picks the NHibernate configuration file from the server type, and adds a chained string
 * replacement.
 */
using CydeTia.Core;
using NHibernate;
using System;
using System.Web;

namespace CydeTia.Core.Shared
{
    public static class ExtensionMethods
    {
        public static NHibernate.Cfg.Configuration ConfigureDatabase(this NHibernate.Cfg.Configuration cfg)
        {
            // AWS and Azure load a file under DataConfig in the web root, so they need a current
            // HTTP context; any other value uses the parameterless Configure.
            switch (ServerHelper.ServerType)
            {
                case "AWS":
                    return cfg.Configure(HttpContext.Current.Server.MapPath("~") + "DataConfig/webAWS.hibernate.cfg.xml");
                case "Azure":
                    return cfg.Configure(HttpContext.Current.Server.MapPath("~") + "DataConfig/webAzure.hibernate.cfg.xml");
                default:
                    return cfg.Configure();
            }
        }

        /// <summary>
        /// Replacements run in order on the running result, so "ab" with [a, b] → [b, c] gives
        /// "cc". newValues needs at least as many entries as oldValues.
        /// </summary>
        public static string Replace(this string str, string[] oldValues, string[] newValues)
        {
            for (var i = 0; i < oldValues.Length; i++)
            {
                str = str.Replace(oldValues[i], newValues[i]);
            }

            return str;
        }
    }
}
