using System.Reflection;

namespace PropertyCopying
{
    // Copies the public property values of one object onto the properties of the same name and a compatible type of
    // another (a Service onto its ServiceConfig, a Layer onto its LayerConfig, a MetaDataBase onto a Layer).
    internal static class PropertyCopier
    {
        internal static void CopyProperties(object target, object source)
        {
            PropertyInfo[] targetProperties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo sourceProperty in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length != 0)
                    continue;
                foreach (PropertyInfo targetProperty in targetProperties)
                {
                    if (targetProperty.Name == sourceProperty.Name && targetProperty.CanWrite
                        && targetProperty.GetIndexParameters().Length == 0
                        && targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                        targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
            }
        }
    }
}
