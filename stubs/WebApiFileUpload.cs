// Stand-in for WebApiFileUpload.Utils (a copy of the MultipartDataMediaFormatter project, not a served package): a Web API
// formatter that reads multipart/form-data bodies into the action's model: each form field goes to the property of that name
// (any case; simple types converted, JSON text for object-valued properties), each file part to an HttpPostedFileBase
// (or byte[], or a list of them) property of its name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;

namespace WebApiFileUpload.Utils
{
    public class FormMultipartEncodedMediaTypeFormatter : MediaTypeFormatter
    {
        private const string SupportedMediaType = "multipart/form-data";

        public FormMultipartEncodedMediaTypeFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue(SupportedMediaType));
        }

        public override bool CanReadType(Type type) => type != null;

        public override bool CanWriteType(Type type) => false;

        public override async Task<object> ReadFromStreamAsync(Type type, Stream readStream, HttpContent content, IFormatterLogger formatterLogger)
        {
            var provider = await content.ReadAsMultipartAsync(new MultipartMemoryStreamProvider());
            var fields = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            var files = new Dictionary<string, List<PostedFile>>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in provider.Contents)
            {
                var disposition = part.Headers.ContentDisposition;
                var name = Unquote(disposition?.Name) ?? string.Empty;
                var fileName = Unquote(disposition?.FileName ?? disposition?.FileNameStar);
                if (fileName != null)
                {
                    var data = await part.ReadAsByteArrayAsync();
                    var contentType = part.Headers.ContentType?.ToString() ?? "application/octet-stream";
                    Add(files, name, new PostedFile(fileName, contentType, data));
                }
                else
                {
                    Add(fields, name, await part.ReadAsStringAsync());
                }
            }
            return Bind(type, fields, files, formatterLogger);
        }

        private static void Add<T>(Dictionary<string, List<T>> store, string name, T value)
        {
            List<T> values;
            if (!store.TryGetValue(name, out values))
            {
                store[name] = values = new List<T>();
            }
            values.Add(value);
        }

        private static string Unquote(string value) => value?.Trim().Trim('"');

        private static object Bind(Type type, Dictionary<string, List<string>> fields, Dictionary<string, List<PostedFile>> files, IFormatterLogger logger)
        {
            if (typeof(HttpPostedFileBase).IsAssignableFrom(type))
            {
                return files.Values.SelectMany(f => f).FirstOrDefault();
            }
            if (IsSimple(type))
            {
                var only = fields.Values.SelectMany(v => v).FirstOrDefault();
                return only == null ? Default(type) : Convert(only, type);
            }
            var model = Activator.CreateInstance(type);
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                List<PostedFile> propertyFiles;
                List<string> values;
                try
                {
                    if (files.TryGetValue(property.Name, out propertyFiles))
                    {
                        var value = FileValue(property.PropertyType, propertyFiles);
                        if (value != null)
                        {
                            property.SetValue(model, value);
                        }
                    }
                    else if (fields.TryGetValue(property.Name, out values))
                    {
                        property.SetValue(model, FieldValue(property.PropertyType, values));
                    }
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is JsonException || e is NotSupportedException || e is ArgumentException)
                {
                    logger?.LogError(property.Name, e.Message);
                }
            }
            return model;
        }

        private static object FileValue(Type type, List<PostedFile> files)
        {
            if (type.IsAssignableFrom(typeof(PostedFile)))
            {
                return files[0];
            }
            if (type == typeof(byte[]))
            {
                return files[0].Data;
            }
            if (type.IsAssignableFrom(typeof(List<HttpPostedFileBase>)))
            {
                return files.Cast<HttpPostedFileBase>().ToList();
            }
            if (type == typeof(HttpPostedFileBase[]))
            {
                return files.Cast<HttpPostedFileBase>().ToArray();
            }
            return null;
        }

        private static object FieldValue(Type type, List<string> values)
        {
            if (IsSimple(type))
            {
                return Convert(values[0], type);
            }
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
            var text = values[0].TrimStart();
            if (element != null && IsSimple(element) && !text.StartsWith("["))
            {
                var items = values.SelectMany(v => v.Split(',')).Select(v => Convert(v, element)).ToList();
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return type.IsArray ? array : Activator.CreateInstance(typeof(List<>).MakeGenericType(element), array);
            }
            return JsonConvert.DeserializeObject(values[0], type);
        }

        private static bool IsSimple(Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) ||
                   t == typeof(DateTimeOffset) || t == typeof(Guid) || t == typeof(TimeSpan);
        }

        private static object Default(Type type) => type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;

        private static object Convert(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            var t = Nullable.GetUnderlyingType(type);
            if (t != null && string.IsNullOrEmpty(value))
            {
                return null;
            }
            t = t ?? type;
            if (t == typeof(bool))
            {
                // A checkbox with its hidden field posts "true,false".
                return bool.Parse(value.Split(',')[0].Trim());
            }
            return TypeDescriptor.GetConverter(t).ConvertFromString(null, CultureInfo.InvariantCulture, value);
        }
    }

    // A file part of the request, held in memory.
    public class PostedFile : HttpPostedFileBase
    {
        internal PostedFile(string fileName, string contentType, byte[] data)
        {
            FileName = fileName;
            ContentType = contentType;
            Data = data;
            InputStream = new MemoryStream(data, false);
        }

        internal byte[] Data { get; }

        public override string FileName { get; }

        public override string ContentType { get; }

        public override int ContentLength => Data.Length;

        public override Stream InputStream { get; }

        public override void SaveAs(string filename)
        {
            File.WriteAllBytes(filename, Data);
        }
    }
}
