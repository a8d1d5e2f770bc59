using System.Collections;
using CydeTia.Adapters;

namespace App.Mapping
{
    // The main line's name for CydeTia.Adapters.HashtableAdapter: model object <-> catalog Hashtable entity.
    public class ObjectMapper
    {
        private readonly HashtableAdapter adapter = new HashtableAdapter();

        public Hashtable ToHashtable<T>(T source)
        {
            return adapter.ObjectToHashtable(source);
        }

        public T FromHashtable<T>(Hashtable source) where T : new()
        {
            return adapter.HashtableToObject<T>(source);
        }
    }
}
