/*
 * Copies property values from parent onto same-named child properties by reflection; names must
 * match exactly, and unmatched properties are left alone.
 */
using System.Reflection;
using System.Web;

namespace CydeTia.Helpers
{
    internal static class InheritHelper
    {
        internal static void CreateChildFromParent(object child, object parent)
        {
            foreach (var item in parent.GetType().GetProperties())
            {
                foreach (var chiItem in child.GetType().GetProperties())
                {
                    if (chiItem.Name == item.Name)
                    {
                        // The child property must be writable and accept the parent's value type,
                        // or SetValue throws.
                        chiItem.SetValue(child, item.GetValue(parent));
                        break;
                    }
                }
            }
        }
    }
}
