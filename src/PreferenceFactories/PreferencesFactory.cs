using CydeTia.Helpers;
using NMG.Core;
using NMG.Core.Domain;

namespace PreferenceFactories
{
    // The main line's name for MappingGeneraterHelper.CreateApplicationPreferences: NMG preferences for a table's
    // mapping, for the PostgreSQL server (the code's own PostgreSQL branch, the one this install uses).
    internal class PreferencesFactory
    {
        private readonly MappingGeneraterHelper helper = new MappingGeneraterHelper();

        internal ApplicationPreferences CreatePreferences(string connectionString, Table table)
        {
            ApplicationPreferences preferences = helper.CreateApplicationPreferences(connectionString, table);
            preferences.ServerType = ServerType.PostgreSQL;
            return preferences;
        }
    }
}
