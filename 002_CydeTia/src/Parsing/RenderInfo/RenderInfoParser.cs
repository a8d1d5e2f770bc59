/*
 * Wraps DataContractJsonSerializer to turn an object into a JSON string and to read one back,
 * passing the data through a memory stream each way.
 */
using Newtonsoft.Json.Linq;
using System;

namespace JsonUtilities
{
    class JsonHelper
    {
        /// <summary>
        /// The serializer is built from the value's runtime type, so members of a derived type are
        /// written too; a null value fails at GetType. The written bytes are read back as UTF-8.
        /// </summary>
        internal static string SerializeToJson<T>(T value)
        {
            // ستبدأ عملية التسلسل .
            var serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(value.GetType());
            var stream = new System.IO.MemoryStream();
            serializer.WriteObject(stream, value);
            var json = System.Text.Encoding.UTF8.GetString(stream.ToArray());
            stream.Dispose();
            return json;
        }

        internal static T DeserializeFromJson<T>(string json)
        {
            // An instance is created only to get its runtime type and is then replaced by the
            // deserialized object. T therefore needs a public parameterless constructor.
            T result = System.Activator.CreateInstance<T>();
            // The string is encoded as UTF-16 here, while SerializeToJson decodes UTF-8, so the
            // reader must accept the UTF-16 bytes.
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(json));
            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(result.GetType());
            result = (T)ser.ReadObject(memoryStream);
            memoryStream.Close();
            memoryStream.Dispose();
            return result;
        }
    }
}
