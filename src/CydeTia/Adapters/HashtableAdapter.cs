using System;
using System.Collections;
using System.Reflection;

namespace CydeTia.Adapters
{
    // Turns the catalog's model objects into the Hashtable entities of the dynamic-map NHibernate mappings (one entry a
    // public property, keyed by its name) and back (each hashtable entry into the property of the same name, converted to
    // the property's type: int columns into enums, int into bool, and so on).
    public class HashtableAdapter
    {
        public Hashtable ObjectToHashtable<T>(T source)
        {
            var hashtable = new Hashtable();
            foreach (PropertyInfo property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.GetIndexParameters().Length == 0)
                    hashtable[property.Name] = property.GetValue(source, null);
            }
            return hashtable;
        }

        public T HashtableToObject<T>(Hashtable source) where T : new()
        {
            var target = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || property.GetIndexParameters().Length != 0 || !source.ContainsKey(property.Name))
                    continue;
                object value;
                if (TryConvert(source[property.Name], property.PropertyType, out value))
                    property.SetValue(target, value, null);
            }
            return target;
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null || type.IsInstanceOfType(value))
                return true;
            Type targetType = Nullable.GetUnderlyingType(type) ?? type;
            if (targetType.IsEnum)
            {
                result = value is string text ? Enum.Parse(targetType, text) : Enum.ToObject(targetType, Convert.ToInt64(value));
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
            {
                result = Convert.ChangeType(value, targetType);
                return true;
            }
            return false;
        }
    }
}
