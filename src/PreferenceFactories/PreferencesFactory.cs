using CydeTia.Helpers;
using NMG.Core;
using NMG.Core.Domain;

namespace PreferenceFactories
{
    // The main line's name for MappingGeneraterHelper.CreateApplicationPreferences: NMG preferences for a table's mapping.
    internal class PreferencesFactory
    {
        private readonly MappingGeneraterHelper helper = new MappingGeneraterHelper();

        internal ApplicationPreferences CreatePreferences(string connectionString, Table table)
        {
            return helper.CreateApplicationPreferences(connectionString, table);
        }
    }
}
