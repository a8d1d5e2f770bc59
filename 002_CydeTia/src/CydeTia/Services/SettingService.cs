/*
 * Stores string settings as key/value rows of the NHibernate entity "Setting", read and written as
 * hashtables through the per-request session. Get returns the first matching row's value, or ""
 * when the key is absent. Set updates the first match or inserts a new row, and flushes in both
 * cases. The preview flag and the per-table XML mappings are ordinary settings stored under fixed
 * keys on top of these two methods.
 */
using CydeTia.Adapters;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using NHibernate.Criterion;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace CydeTia.Services
{
    class SettingService
    {
        private Setting settingColumnName = new Setting();
        /// <summary>
        /// Turns a Setting object into the hashtable that Save("Setting", ...) is given.
        /// </summary>
        private HashtableAdapter _hashtableAdapter = new HashtableAdapter();

        public string Get(string key)
        {
            IList<Hashtable> settings = ContextPerRequest.Session
                 .CreateCriteria("Setting")
                 .Add(NHibernate.Criterion.Restrictions.Eq("Key", key))
                 .List<Hashtable>();

            // A missing key reads as "", which looks the same as a key stored with an empty value.
            if (settings.Count == 0)
            {
                return "";
            }

            // With several rows for one key, only the first returned is read; the cast throws if
            // Value is not a string.
            return (string)settings[0]["Value"];
        }

        public void Set(string key, string value)
        {
            IList<Hashtable> settings = ContextPerRequest.Session
                 .CreateCriteria("Setting")
                 .Add(NHibernate.Criterion.Restrictions.Eq("Key", key))
                 .List<Hashtable>();

            // With no existing row, a new Setting is converted and saved; otherwise the first
            // match is changed in place.
            if (settings.Count == 0)
            {
                var newSetting = _hashtableAdapter.ObjectToHashtable(new Setting { Key = key, Value = value });
                ContextPerRequest.Session.Save("Setting", newSetting);
                ContextPerRequest.Session.Flush();
            }
            else
            {
                settings[0]["Value"] = value;
                ContextPerRequest.Session.SaveOrUpdate("Setting", settings[0]);
                // The flush sends the write to the database before the method returns.
                ContextPerRequest.Session.Flush();
            }
        }



        internal void SetPreviewPlugin()
        {
            var rootPath = HttpRuntime.AppDomainAppPath;
            var fileLocation = string.Format("{0}/{1}/Map.html", rootPath, "MapPreview");
            bool havePreview = false;

            if (File.Exists(fileLocation))
            {
                havePreview = true;
            }
            // The flag is stored as the text "True" or "False".
            this.Set("HavePreview", havePreview.ToString());
        }



        internal void SaveXmlMapping(string tableName,string xmlMapping)
        {
            // The table name is prefixed, so "Roads" is stored under "XmlMapping_Roads".
            // GetXmlMapping reads the same key.
            this.Set("XmlMapping_" + tableName, xmlMapping);
        }

        internal string GetXmlMapping(string tableName)
        {
            string result = this.Get("XmlMapping_" + tableName);
            return result;
        }
    }
}
