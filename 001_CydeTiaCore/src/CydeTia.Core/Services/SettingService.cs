/*
 * Stores string settings as key/value rows of the dynamic "Setting" entity, read and written as
 * Hashtables through the per-request NHibernate session. Get returns the first row for a key, and
 * Set inserts or updates that row and flushes at once. The other helpers build on these two, one
 * recording whether the preview script exists and two adding a fixed key prefix.
 */
using System.Collections;
using System.IO;
using System.Web;
using CydeTia.Adapters;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using NHibernate.Criterion;

namespace CydeTia.Services {
    public class SettingService {
        private readonly HashtableAdapter _tableAdapter;
        private Setting _setting;

        public string Get(string key) {
            var settings = ContextPerRequest.GetCurrentSession()
                .CreateCriteria(nameof(Setting))
                .Add(Restrictions.Eq(nameof(Setting.Key), key)).List<Hashtable>();
            // A missing key returns an empty string, which looks the same as a stored empty value.
            if (settings.Count == 0) {
                return string.Empty;
            }
            // If several rows share a key, the first row in the list wins for both Get and Set.
            return (string)settings[0][nameof(Setting.Value)];
        }

        public void Set(string key, string value) {
            var settings = ContextPerRequest.GetCurrentSession()
                .CreateCriteria(nameof(Setting))
                .Add(Restrictions.Eq(nameof(Setting.Key), key)).List<Hashtable>();
            if (settings.Count == 0) {
                // New keys are turned from a Setting object into a hashtable, since the session
                // saves the entity as a map.
                Hashtable obj = _tableAdapter.ObjectToHashtable(new Setting {
                    Key = key,
                    Value = value
                });
                ContextPerRequest.GetCurrentSession().Save(nameof(Setting), obj);
                ContextPerRequest.GetCurrentSession().Flush();
            } else {                
                settings[0][nameof(Setting.Value)] = value;
                ContextPerRequest.GetCurrentSession().SaveOrUpdate(nameof(Setting), settings[0]);
                ContextPerRequest.GetCurrentSession().Flush();
            }

        }

        public void SetPreviewPlugin() {
            bool pluginExisted = File.Exists(HttpRuntime.AppDomainAppPath + "\\Scripts\\plugin\\preview.js");
            // bool.ToString stores "True" or "False".
            Set("ShowPreview", pluginExisted.ToString());
        }

        internal void _setSettingForCurrentClient(string key, string value) {
            // A key such as "Theme" is stored as "ClientPrefixTheme", which is the same key
            // GetPrefixed reads.
            Set("ClientPrefix" + key, value);
        }
        internal string GetPrefixed(string key) {
            return Get("ClientPrefix" + key);
        }

        public SettingService() {
            _tableAdapter = new HashtableAdapter();
            _setting = new Setting();
        }
    }
}
