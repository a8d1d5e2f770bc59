/*
 * Serializes objects to JSON strings and back with DataContractJsonSerializer, using each object's
 * runtime type.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace CydeTia.Helpers
{
    class JSONHelper
    {
        internal static string Serialize<T>(T obj)
        {
            // Uses the runtime type of obj, so a derived instance is written with its own members;
            // obj must not be null.
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
            MemoryStream memoryStream = new MemoryStream();
            serializer.WriteObject(memoryStream, obj);
            string jsonString = Encoding.UTF8.GetString(memoryStream.ToArray());
            memoryStream.Dispose();
            return jsonString;
        }


        internal static T Deserialize<T>(string json)
        {
            // The instance only supplies the type, so T needs a public parameterless constructor.
            T obj = System.Activator.CreateInstance<T>();
            // Bytes are UTF-16, unlike Serialize's UTF-8; the JSON reader detects either.
            MemoryStream memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(json));

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());

            obj = (T)serializer.ReadObject(memoryStream);
            memoryStream.Close();
            memoryStream.Dispose();
            return obj;
        }

    }
}
