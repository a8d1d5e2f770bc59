/*
 * Converts a string-keyed dictionary into an ExpandoObject so its keys can be read as dynamic
 * members. ToExpando copies each entry and converts nested dictionaries recursively. Collections
 * become lists whose dictionary items are converted too, and all other values are copied as they
 * are.
 */
using System.Dynamic;
using System.Collections.Generic;
using System.Collections;
namespace CydeTia.Core.Helpers
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public static class Extensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Extensions()
        {
            LicenseManager.Validate(typeof(Extensions));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ExpandoObject ToExpando(this IDictionary<string, object> dictionary)
        {
            var expando = new ExpandoObject();
            var expandoDic = (IDictionary<string, object>)expando;

            foreach (var item in dictionary)
            {
                // Dictionaries are checked before ICollection because a Dictionary<string, object>
                // is also an ICollection and would otherwise become a list of key/value pairs.
                if (item.Value is IDictionary<string, object>)
                {
                    var expandoItem = ToExpando((IDictionary<string, object>) item.Value);
                    expandoDic.Add(item.Key, expandoItem);
                }
                else if (item.Value is ICollection)
                {
                    var itemList = new List<object>();
                    foreach (var obj in (ICollection)item.Value)
                    {
                        // Only one level is handled here, so a collection nested inside a
                        // collection is copied unchanged.
                        if (obj is IDictionary<string, object>)
                        {
                            var expandoItem = ToExpando((IDictionary<string, object>) obj);
                            itemList.Add(expandoItem);
                        }
                        else
                            itemList.Add(obj);
                    }

                    expandoDic.Add(item.Key, itemList);
                }
                else
                {
                    expandoDic.Add(item);
                }
            }

            return expando;
        }
    }
}
