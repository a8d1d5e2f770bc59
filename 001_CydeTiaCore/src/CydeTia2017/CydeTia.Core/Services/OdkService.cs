/*
 * Builds an XML list of forms, one per layer enabled for ODK, and turns a submitted multipart form
 * body into a feature view model. FormsContent reads each layer's table columns through
 * AdminService, using connection details from ConnectionService and field settings from
 * FieldService. It builds a form with CreateOdkForm, saves the form XML back to the layer when it
 * changed, and writes an entry with an MD5 hash and a download URL. CreateListAddFeatureVM
 * extracts the submitted XML, splits attachment values from attributes and parses the geometry
 * through ParseGeometry and its helpers. Both public methods read System.Web.HttpContext.Current,
 * so they only work inside an HTTP request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using CydeTia.Configs;
using CydeTia.Core;
using CydeTia.Core.Odk;
using CydeTia.Core.Shared;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Newtonsoft.Json;
using FormItem = CydeTia.Core.Odk.FormItem;
using LayerConfig = CydeTia.Configs.LayerConfig;
using Required = CydeTia.Core.Odk.Required;
using Type = CydeTia.Core.Odk.Type;

namespace CydeTia.Services
{
    public class OdkService
    {
        /// <summary>
        /// Each service is created by the constructor, so every OdkService instance holds its own
        /// copies.
        /// </summary>
        private readonly AdminService adminService;
        private readonly ConnectionService connectionService;
        private readonly FieldService fieldService;

        public OdkService()
        {
            connectionService = new ConnectionService();
            adminService = new AdminService();
            fieldService = new FieldService();
        }

        /// <summary>
        /// Returns the whole list as one string; it may also update layers' stored OdkForm values
        /// as a side effect.
        /// </summary>
        public string FormsContent()
        {
            var layers = MetaDataConfigHelper.AllLayerEnabledOdk();
            using (var sw = new StringWriter())
            {
                using (var xwo = XmlWriter.Create(sw))
                {
                    // The root element is written in the empty namespace, and each layer adds one
                    // child element under it.
                    xwo.WriteStartElement("xforms", "");
                    xwo.WriteAttributeString("xmlns", "");

                    string HostUrl = "";
                    HostUrl = ServerHelper.HostUrl;

                    foreach (var layer in layers)
                    {
                        var service = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, false);
                        var fields = fieldService.GetFields(layer.Id);
                        var connection = connectionService.GetConnectionById(service.ConnectionId);
                        // Credentials come from the stored connection, with the password taken
                        // through GetNotHashPassword.
                        var connectionInfo = new ConnectionInfo
                                             {
                                                 DatabaseName = connection.DatabaseName,
                                                 Password = connection.GetNotHashPassword(),
                                                 ServerName = connection.Name,
                                                 UserName = connection.UserName
                                             };
                        // The columns come from the live table, so the order of form fields
                        // follows the column order that ListColumns returns.
                        var columnList = adminService.ListColumns(connectionInfo, layer.TableName, false);
                        var form = new CreateOdkForm();

                        foreach (var column in columnList)
                        {
                            // The key column is never offered as a form field.
                            if (column.Name.Equals("id")) continue;
                            // First throws InvalidOperationException if a table column has no
                            // field with the same name.
                            var fieldFirst = fields.First(f => f.Name.Equals(column.Name));
                            if (fieldFirst.JsonDomain != null && !fieldFirst.JsonDomain.Equals(""))
                            {
                                var jsonDomain = fieldFirst.Domain;
                                // A domain with neither coded values nor a range leaves the column
                                // out of the form entirely.
                                if (!(jsonDomain.codedValues != null || jsonDomain.range != null))
                                    continue;
                                var formItemsGroup = new List<FormItem>();
                                // Any domain type other than codedValue is treated as a range.
                                if (jsonDomain.type.Equals("codedValue"))
                                {
                                    foreach (var fitem in (dynamic) jsonDomain.codedValues)
                                    {
                                        formItemsGroup.Add(new FormItem
                                                           {
                                                               label = (string) fitem.name,
                                                               value = (string) fitem.code
                                                           });
                                    }

                                    form.createSelect1Form(column.Name, column.Name,
                                        new Required(column.IsNullable).IsRequired, null, formItemsGroup);
                                }
                                else
                                {
                                    // A range of [1, 3] produces the choices 1, 2 and 3, each with
                                    // a matching label and value. If the lower bound is above the
                                    // upper bound, the choice list stays empty.
                                    var min = (int) jsonDomain.range[0];
                                    while (min <= jsonDomain.range[1])
                                    {
                                        formItemsGroup.Add(new FormItem
                                                           {
                                                               label = min.ToString(),
                                                               value = min.ToString()
                                                           });
                                        min++;
                                    }
                                    form.createSelect1Form(column.Name, column.Name,
                                        new Required(column.IsNullable).IsRequired, null, formItemsGroup);
                                }
                            }
                            else
                            {
                                // Geometry columns take their input type from the layer's geometry
                                // type rather than from the database type.
                                var itemColumnType = column.DataType.Equals("geometry") ? layer.Type.ToString() : column.DataType;
                                form.createInputForm(column.Name, column.Name,
                                    new Type().ConvertToOdkType(itemColumnType),
                                    new Required(column.IsNullable).IsRequired, null);
                            }
                        }
                        // Layers with attachments get one extra upload field named attachment.
                        if (layer.HasAttachments)
                        {
                            form.createUploadForm("attachment", "attachment", new BinaryType().file, null, null);
                        }
                        var formXmlContent = string.Empty;

                        using (var formStringWriter = new StringWriter())
                        {
                            var XmlToken = form.createTheForm(layer.Name, layer.Id.ToString(), 1);
                            XmlToken.Save(formStringWriter);
                            formXmlContent = formStringWriter.GetStringBuilder().ToString();
                        }
                        // Writing only on change avoids a database update for every request when
                        // the form is the same.
                        if (layer.OdkForm == null || !layer.OdkForm.Equals(formXmlContent))
                        {
                            layer.OdkForm = formXmlContent;
                            adminService.UpdateLayerXmlField("OdkForm", layer.Id, layer.OdkForm);
                        }

                        // The hash is taken from the stored form, which at this point equals the
                        // XML generated above.
                        var md5 = "md5:" + Encrypt.MD5Hash(layer.OdkForm);

                        xwo.WriteStartElement("xform");
                        xwo.WriteElementString("formName", layer.Name);
                        xwo.WriteElementString("formID", layer.Id.ToString());
                        xwo.WriteElementString("hash", md5);
                        xwo.WriteElementString("type", "Absolut");
                        // The layer id is Base64-encoded in the download path.
                        xwo.WriteElementString("downloadUrl",
                            HostUrl + "api/OdkForm/GetById/" + Encrypt.Base64Encode(layer.Id.ToString()));


                        // An imageUrl is added only when an image folder named after the layer
                        // exists on the server.
                        if (Directory.Exists(System.Web.HttpContext.Current.Server.MapPath("~/images/metadata/" + layer.Name + "/")))
                            xwo.WriteElementString("imageUrl",
                                HostUrl + "api/image/" + Encrypt.Base64Encode(layer.Name + "/"));

                        xwo.WriteEndElement();
                    }
                    xwo.WriteEndElement();
                    xwo.WriteEndDocument();
                    xwo.Flush();
                }
                return sw.GetStringBuilder().ToString();
            }
        }

        /// <summary>
        /// Keys containing blue_attach_field are written into the caller's data table. data must
        /// already hold a serviceId entry, which is used as the layer id.
        /// </summary>
        public FeatureVM CreateListAddFeatureVM(string bodyText, ref Hashtable data)
        {
            // Takes the part after the first ';' in Content-Type and then the text after '=', so
            // "multipart/form-data; boundary=abc" gives "abc".
            var boundary = System.Web.HttpContext.Current.Request.ContentType.Split(';')[1].Split('=')[1];
            // Only the first part after the boundary is read, and its sixth line (index 5) must
            // hold the whole XML document.
            var stringContent = XDocument.Parse(bodyText.Split(new[] {"--" + boundary}, StringSplitOptions.None)[1]
                .Split(new[] {Environment.NewLine}, StringSplitOptions.None)[5]);
            // Line breaks are stripped from the JSON so that the root key can be cut out of the
            // text.
            var cleanStringContent = JsonConvert.SerializeXNode(stringContent)
                .Replace(new[] {"\r", "\n"}, new[] {string.Empty, string.Empty});
            // The text before the first colon, minus any "xforms" text and its first character, is
            // used as the key for the submitted values.
            var formId = cleanStringContent.Split(':')[0].Replace("xforms", "").Remove(0, 1);
            var xmlContent = JsonConvert.DeserializeObject<ExpandoObject>(cleanStringContent);
            var attributes = new Hashtable();
            foreach (var kvp in (IDictionary<string, object>) ((IDictionary<string, object>) xmlContent)[formId])
            {
                if (!kvp.Key.Equals("id"))
                {
                    if (kvp.Key.Contains("blue_attach_field"))
                        data[kvp.Key] = kvp.Value;
                    else
                        attributes[kvp.Key] = kvp.Value;
                }
            }
            var layerConfig = MetaDataConfigHelper.FindLayerById(int.Parse(data["serviceId"].ToString()), false);
            var result = new FeatureVM();
            result.attributes = attributes;
            var geoType = layerConfig.Type.ToString().ToUpper();
            // The geometry text is read from the attribute named by the layer's GeoField, so that
            // attribute must be present.
            result.GeometryBase = ParseGeometry(geoType, result.attributes[layerConfig.GeoField].ToString());
            // Coordinates are tagged with WKID 4326.
            result.GeometryBase.spatialReference = new WkidBasedSpatialReference(4326);
            // The attachment entry is removed from the attributes after the geometry has been
            // parsed.
            result.attributes.Remove("attachment");

            return result;
        }

        /// <summary>
        /// The text is split on ';' with empty pieces dropped, one piece per coordinate. Types
        /// other than the four handled here return null.
        /// </summary>
        private GeometryBase ParseGeometry(string geoType, string s)
        {
            var strSplit = s.Trim().Split(';').Where(s1 => s1.Length > 0).ToArray();
            switch (geoType)
            {
                case "POINT":
                {
                    // Splits the untrimmed text on spaces, so "10.5 20.25 0 0" gives y = 10.5 and
                    // x = 20.25. At least two numbers are needed.
                    var points = s.Split(' ').Select(c => double.Parse(c)).ToArray();
                    return new Point {x = points[1], y = points[0]};
                }

                case "POLYGON":
                {
                    return ParsePolygon(strSplit);
                }

                case "MULTIPOLYGON":
                {
                    var mp = new MultiPolygon();
                    // The multipolygon always holds a single polygon with a single ring.
                    mp.Polygons.Add(ParsePolygon(strSplit));
                    return mp;
                }
                case "LINESTRING":
                {
                    var lineString = new Polyline();
                    var parts = new List<List<List<double>>>();
                    // The polyline gets exactly one path.
                    parts.Add(ParseCoordinateList(strSplit));
                    lineString.paths = parts;
                    return lineString;
                }
            }
            return null;
        }

        private Polygon ParsePolygon(string[] strSplit)
        {
            var polygon = new Polygon();
            var rings = ParseCoordinateList(strSplit);
            polygon.rings.Add(rings);
            return polygon;
        }

        /// <summary>
        /// Each piece needs at least four numbers, otherwise indexing throws. "10 20 5 3" becomes
        /// [20, 10, 5, 3], with the first two values swapped. double.Parse uses the current
        /// culture.
        /// </summary>
        private List<List<double>> ParseCoordinateList(string[] strSplit)
        {
            var rings = new List<List<double>>();
            foreach (var itm in strSplit)
            {
                var pair = itm.Trim().Split(' ').Select(c => double.Parse(c)).ToArray();
                var ring = new List<double> {pair[1], pair[0], pair[2], pair[3]};
                rings.Add(ring);
            }
            return rings;
        }
    }
}
