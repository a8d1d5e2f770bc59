/*
 * Stores key/value settings as rows of the "Setting" entity through NHibernate's dynamic-map mode,
 * reading and writing each row as a Hashtable from the current session. Reads and writes both
 * query by exact key and use the first match. Writes insert a new row or update the existing one,
 * then flush at once. Two helpers build on this: one records whether an ETL completion marker file
 * exists beside the application folder, and the other keeps values per database under a
 * "spatialfilter:" prefix.
 */
using System;
using System.Collections.Generic;
using System.Web;

using NHibernate;
using System.Collections;

using System.IO;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using App.Mapping;

namespace SettingsAccess
{
   internal class SettingsStore
    {

        /// <summary>
        /// Turns a Setting object into the Hashtable shape that the "Setting" entity expects when a
        /// new row is saved.
        /// </summary>
        private ObjectMapper mapper = new ObjectMapper();

        public String GetSetting(String key)
        {
            // The criteria query names the entity "Setting" and filters on an exact Key match, so
            // each result is a Hashtable keyed by property name.
            IList<Hashtable> maps = SessionHelper.CurrentSession().CreateCriteria("Setting").Add(
                      NHibernate.Criterion.Restrictions.Eq("Key", key)
                ).List<Hashtable>();

            // When no row matches, the method returns an empty string instead of null, so callers
            // cannot tell a missing setting from one that is stored empty.
            if (maps.Count == 0)
            {
                return "";
            }
            else
            {
                // If several rows share the key, only the first row returned is read.
                return (String)maps[0]["Value"];
            }

        }

        public void SetSetting(string key, string val)
        {

            IList<Hashtable> maps = SessionHelper.CurrentSession().CreateCriteria("Setting").Add(
                      NHibernate.Criterion.Restrictions.Eq("Key", key)
                ).List<Hashtable>();

            if (maps.Count == 0)
            {                
                Hashtable map = mapper.ToHashtable(new Setting
                {
                    Key = key,
                    Value = val
                });
                SessionHelper.CurrentSession().Save("Setting", map);                
                SessionHelper.CurrentSession().Flush();
            }
            else
            {
                // Changing the loaded map and passing it to SaveOrUpdate rewrites the existing
                // row; Flush sends the change to the database before the method returns.
                maps[0]["Value"] = val;
                SessionHelper.CurrentSession().SaveOrUpdate("Setting", maps[0]);                
                SessionHelper.CurrentSession().Flush();
            }
        }

        internal void RecordDeploymentFlag()
        {
            String oxBuildbase = System.Web.HttpRuntime.AppDomainAppPath;

            // The marker sits in the parent of the application root. For example, a root of
            // C:\site\ gives C:\site\\..\_etl_complete/etl_complete.txt.
            string pathETL = string.Format(@"{0}\..\{1}", oxBuildbase, "_etl_complete/etl_complete.txt");


            Boolean etlFlag = false;

            if (File.Exists(pathETL))
            {
                etlFlag = true;
            }


            
            // Boolean.ToString stores the flag as "True" or "False".
            SetSetting("ETL Flag", etlFlag.ToString() );
           


        }

       


        internal void SetScopedSetting(String database, String val)
        {
            // The prefix keeps values for different databases apart. For example, database
            // "parcels" is stored under the key "spatialfilter:parcels".
            SetSetting("spatialfilter:" + database, val);
        }

        internal String GetScopedSetting(String database)
        {
            return GetSetting("spatialfilter:" + database);
        }
    }
}
