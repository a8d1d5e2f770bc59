/*
 * Builds and caches the application's host configuration: folders and services, each service
 * carrying layer configs with fields, id and geometry fields, geometry type, drawing info and
 * extents, loaded through AdminService, FieldService and ConnectionService on first use.
 * GetHostConfig fills the shared cache under a lock through GetFullHostConfig, then returns a
 * per-user view based on authentication and the Role and Permission claims. Layers with no stored
 * fields get fields generated from their XML mapping and written back; layers with no geometry
 * type or extent have these read from their own data. The class also lazily builds a shared
 * NHibernate session factory and a spatial reference lookup, and ClearHostConfig closes and resets
 * this state so the next call rebuilds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Helpers;
using System.Xml;
using CydeTia.Configs;
using CydeTia.Core;
using CydeTia.Core.Shared;
using CydeTia.Helpers;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services;
using DataAccess;
using FieldMapping;
using GeometryCore.Mapping;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;


namespace CydeTia.Models
{
    public sealed class Singleton
    {
        /// <summary>
        /// Shared cache for every caller; it counts as not loaded while both its Folders and
        /// ServiceConfigs lists are empty, and ClearHostConfig swaps in a fresh empty instance.
        /// </summary>
        public static HostConfig _hostConfig = new HostConfig();
        /// <summary>
        /// The true flag makes the factory run at most once across threads; Lazy&lt;T&gt; in this
        /// mode also caches an exception thrown on first access, so a failed load is not retried.
        /// </summary>
        private static readonly Lazy<Dictionary<int, string>> lazySpatialReference = new Lazy<Dictionary<int, string>>(GetAllSpatialReferences, true);
        /// <summary>
        /// Created on the first SessionFactory read and set back to null by ClearHostConfig, which
        /// makes the next read rebuild it.
        /// </summary>
        private static ISessionFactory _sessionFactory;
        /// <summary>
        /// Guards the check-then-fill sequence in GetFullHostConfig so concurrent first requests
        /// load the cache only once.
        /// </summary>
        private static readonly object _hostConfigLock = new object();

        /// <summary>
        /// The class's work is done by static members; Instance only hands out this one object.
        /// </summary>
        private static readonly Lazy<Singleton> lazy = new Lazy<Singleton>(() => new Singleton());

    
        private Singleton()
        {
        }


        /// <summary>
        /// Reads every SpatialReference row through the session from ContextPerRequest, so the
        /// session that provides must be available on the first Lookup access.
        /// </summary>
        private static Dictionary<int, string> GetAllSpatialReferences()
        {
            var result = new Dictionary<int, string>();
          
            var queryResult = ContextPerRequest.GetCurrentSession().CreateCriteria(typeof(SpatialReference))
                .List();
            // Each row is cast to a Hashtable and read by its Id and Wkt keys; a repeated Id makes
            // Dictionary.Add throw, and a row of another type fails the cast.
            foreach (Hashtable hash in queryResult)
            {
                result.Add((int)hash["Id"], (string)hash["Wkt"]);
            }

            return result;
        }


        public static Dictionary<int, string> Lookup
        {
            get { return lazySpatialReference.Value; }
        }

        public static ISessionFactory SessionFactory
        {
            get
            {
                // Built only on the first read; later reads return the same factory until
                // ClearHostConfig resets it.
                if (_sessionFactory == null)
                {
                   var connectionString = ConfigurationManager.ConnectionStrings["CydeTiaDbConnectionString"];
                    // A missing entry or an empty connection string stops the build with
                    // CustomException before any NHibernate setup.
                    if (connectionString == null || connectionString.ConnectionString == "")
                        throw new CustomException("Can't connect to database");
                    var cfg = new Configuration();
                    cfg.ConfigureDatabase();
                    // Sets the ADO.NET batch size so up to 1000 statements can be sent to the
                    // database in one round trip.
                    cfg.SetProperty("adonet.batch_size", 1000.ToString());
                    var builder = new SqlConnectionStringBuilder(connectionString.ConnectionString);
                    // Only the data source, catalog, user id and password are taken from the
                    // configured string and placed into the ServerHelper.ConnectionString
                    // template, in that order.
                    var connectionSring = string.Format(ServerHelper.ConnectionString, builder.DataSource, builder.InitialCatalog, builder.UserID, builder.Password);
                    cfg.SetProperty("connection.connection_string", connectionSring);
                    // Every file in the NHibernate folder under the application root is added as a
                    // mapping file, whatever its extension.
                    var hbmFolder = new System.IO.DirectoryInfo(HttpRuntime.AppDomainAppPath + "NHibernate");
                    var fileEntries = hbmFolder.GetFiles()
                             .Select(f => f.FullName).ToList();
                    foreach (var fi in fileEntries)
                    {
                        cfg.AddXmlFile(fi);
                    }
                    _sessionFactory = cfg.BuildSessionFactory();
                }
                return _sessionFactory;
            }
        }


        public static Singleton Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// Makes sure the shared cache is loaded, then filters it for the current request's user;
        /// it depends on HttpContext.Current.
        /// </summary>
        public static HostConfig GetHostConfig()
        {
            GetFullHostConfig();
            return cloneHostConfigBaseOnUserAccess();
        }
        
        public static HostConfig GetFullHostConfig()
        {
            lock (_hostConfigLock)
            {
            // If the data source has neither folders nor services, the cache stays empty and this
            // whole load runs again on every call.
            if (_hostConfig.ServiceConfigs.Count == 0 && _hostConfig.Folders.Count == 0)
            {
                var _adminService = new AdminService();
                var _fieldService = new FieldService();
                var _connectionService = new ConnectionService();
                var allFolders = _adminService.ListFolders();
                var allServices = _adminService.ListServices();
                var allLayers = _adminService.ListLayers();
                var allconnections = _connectionService.ListConnections();
                var allFields = _fieldService.LoadFields(true);
                // May write to the database: layers without stored fields get generated fields
                // inserted and their main table name recorded.
                var allLayerConfigs = ToLayerConfigs(allLayers, allFields, _adminService);
                //-----Start:initiale hostConfig--------------------
                _hostConfig.Folders = allFolders;
                // Folders must already be set before this loop, because CreateServiceConfig looks
                // up each service's folder name in _hostConfig.Folders.
                _hostConfig.ServiceConfigs = new List<ServiceConfig>();
                foreach (var service in allServices)
                {
                    // Layers are tied to services by ServiceId; a layer whose ServiceId matches no
                    // service is not added to any service.
                    var layerConfigsOfthisService = allLayerConfigs.Where(l => l.ServiceId == service.Id).ToList();
                    var serviceConfig = CreateServiceConfig(layerConfigsOfthisService, service);
                    // When two services share an Id, only the first one is kept.
                    if (!_hostConfig.ServiceConfigs.ToArray().Select(s => s.Id).Contains(serviceConfig.Id))
                    {
                        _hostConfig.ServiceConfigs.Add(serviceConfig);
                    }
                }
            }
            }
            //------------------End initiale
            return _hostConfig;
        }

        /// <summary>
        /// UIId is the layer's position in the given list, so three layers get 0, 1 and 2. Single
        /// throws unless exactly one folder has the service's FolderId.
        /// </summary>
        public static ServiceConfig CreateServiceConfig(List<LayerConfig> layerConfigsOfthisService, Service service)
        {
            for (var i = 0; i < layerConfigsOfthisService.Count; i++)
            {
                layerConfigsOfthisService[i].UIId = i;
            }
            var serviceConfig = new ServiceConfig(service, layerConfigsOfthisService)
            {
                Folder = _hostConfig.Folders.Single(f => f.Id == service.FolderId).Name
            };
            CalculateInitialAndFullExtentService(ref serviceConfig);//i needed initial and full extent of service comlete
            return serviceConfig;
        }
        
        /// <summary>
        /// Anonymous users get only IsAllowAnonymous services. A user whose first Role claim equals
        /// Role.Admin gets the shared cached object itself rather than a filtered copy. Other users
        /// get the services in their Permission claim plus anonymous ones; SingleOrDefault throws
        /// if there is more than one Permission claim.
        /// </summary>
        private static HostConfig cloneHostConfigBaseOnUserAccess()
        {
            if (!HttpContext.Current.Request.IsAuthenticated)
            {
                return ToHostConfig(_hostConfig.ServiceConfigs.Where(s => s.IsAllowAnonymous).ToList());//anonymous
            }
            // The cast assumes the thread principal is a ClaimsPrincipal and throws
            // InvalidCastException otherwise.
            ClaimsPrincipal cp = (ClaimsPrincipal)Thread.CurrentPrincipal;

            var roleClaim = cp.Claims.Where(c => c.Type == "Role").Select(c => c.Value).FirstOrDefault();
            if (roleClaim == Role.Admin.ToString())
            {
                return _hostConfig;
            }
            var servicesId = AccountService.StringToServices(cp.Claims.Where(c => c.Type == "Permission").Select(c => c.Value).SingleOrDefault());
            return ToHostConfig(_hostConfig.ServiceConfigs.Where(s => servicesId.Contains(s.Id) || s.IsAllowAnonymous).ToList());
        }
        /// <summary>
        /// Builds new lists but reuses the cached ServiceConfig and folder objects; only folders
        /// referenced by at least one of the given services are kept.
        /// </summary>
        private static HostConfig ToHostConfig(List<ServiceConfig> serviceConfigs)
        {
            var foldersId = serviceConfigs.Select(s => s.FolderId).Distinct().ToList();
            var folders = _hostConfig.Folders.Where(f => foldersId.Contains(f.Id)).ToList();
            return new HostConfig()
            {
                ServiceConfigs = serviceConfigs,
                Folders = folders
            };

        }
        /// <summary>
        /// Shares one new FieldService across all layers and passes each layer only the fields
        /// whose LayerId matches it.
        /// </summary>
        static private List<LayerConfig> ToLayerConfigs(List<Layer> allLayers, List<Field> allFields, AdminService _adminService)
        {
            var _fieldService = new FieldService();
            var allLayerConfigs = new List<LayerConfig>();
            foreach (var layer in allLayers)
            {
                var fieldsOfThisLayer = allFields.Where(f => f.LayerId == layer.Id).ToList();
                var layerConfig = ToLayerConfigAtFirstTime(_adminService, _fieldService, layer, fieldsOfThisLayer);
                allLayerConfigs.Add(layerConfig);
            }
            return allLayerConfigs;
        }
        /// <summary>
        /// The first field is taken as the id field and the first Geometry-typed field as the
        /// geometry field; with no geometry field, FirstOrDefault returns null and reading Name
        /// throws. Both are then removed from the layer's Fields, so [Id, Geom, Name] yields id Id,
        /// geometry Geom and Fields [Name].
        /// </summary>
        public static LayerConfig ToLayerConfigAtFirstTime(AdminService _adminService, FieldService _fieldService, Layer layer, List<Field> fieldsOfThisLayer)
        {
            
            fieldsOfThisLayer = IfFieldsAreNotExistInDbCreate(_adminService, _fieldService, layer, fieldsOfThisLayer);

            var idField = fieldsOfThisLayer[0].Name;
            var geomtryField = fieldsOfThisLayer.Where(f => f.Type == Field.FieldType.Geometry).FirstOrDefault().Name;
            fieldsOfThisLayer = fieldsOfThisLayer.Where(f =>  f.Name != idField && f.Name != geomtryField).ToList();//don't to included iD field and geometry field to service
            return ToLayerConfig(fieldsOfThisLayer, idField, geomtryField, layer);
        }

        private static List<Field> IfFieldsAreNotExistInDbCreate(AdminService _adminService, FieldService _fieldService, Layer layer, List<Field> fieldsOfThisLayer)
        {
            // Runs only for a layer with no stored fields; a null service skips its step, which
            // leaves the generated fields unsaved or the table name unrecorded.
            if (fieldsOfThisLayer.Count == 0)
            {
                string mainTableName = GenerateField(layer.XmlMapping, layer.Id, ref fieldsOfThisLayer);
                if (_adminService != null) _adminService.SetActiveItemValue(layer.Id, mainTableName);
                // The list returned by InsertFields replaces the generated one and is what the
                // caller goes on using.
                if (_fieldService != null) fieldsOfThisLayer = _fieldService.InsertFields(fieldsOfThisLayer);
            }
            return fieldsOfThisLayer;
        }

        /// <summary>
        /// The display field is the single field flagged IsDisplay; SingleOrDefault throws if more
        /// than one is flagged, and with none flagged the id field is used.
        /// </summary>
        public static LayerConfig ToLayerConfig(List<Field> fieldsOfThisLayer, string idField, string geomtryField, Layer layer)
        {
            var layerConfig = new LayerConfig(layer)
            {
                Fields = fieldsOfThisLayer,
                DisplayField = fieldsOfThisLayer.SingleOrDefault(l => l.IsDisplay)?.Name,
            };
            if (string.IsNullOrEmpty(layerConfig.DisplayField))//if no display field
                layerConfig.DisplayField = idField;//set DisplayField to IdField
            layerConfig.IdField = idField;
            layerConfig.GeoField = geomtryField;
            FillIfEmptyTypeIdGeometryExtentForLayerConfig(ref layerConfig);
            return layerConfig;
        }

        /// <summary>
        /// Expects the class element as the first child of the root, with its table name in a table
        /// attribute (backticks trimmed), and one property element per field with a name attribute.
        /// Fields are appended to the caller's list.
        /// </summary>
        public static string GenerateField(string xmlMapping, int layerId, ref List<Field> fieldsOfThisLayer)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlMapping);
            var classNode = xmlDoc.DocumentElement.ChildNodes[0];
            string mainTableName = classNode.Attributes["table"].Value.Trim('`');
            foreach (XmlNode child in classNode.ChildNodes)
            {
                string name = child.Attributes["name"].Value;
                string relationshipClasses = child.Attributes["relationshipClasses"]?.Value;
                // NotNull and sql-type are read from the first child of each property element; if
                // either is absent the field keeps its defaults.
                var auxProperty = child.ChildNodes[0]?.Attributes["NotNull"]?.Value;
                bool nullable = false;
                if (!string.IsNullOrEmpty(auxProperty))
                {
                    // Boolean.Parse accepts only true or false, ignoring case and surrounding
                    // whitespace, and throws FormatException on anything else.
                    nullable = !Boolean.Parse(auxProperty);
                }
                var sqlType = child.ChildNodes[0]?.Attributes["sql-type"]?.Value;
                if (string.IsNullOrEmpty(sqlType))
                {
                    // A property with no sql-type is treated as an Int column.
                    sqlType = SqlDbType.Int.ToString();
                }
                Field.FieldType type = sqlType.ToFieldType();

                sqlType = sqlType.ToLower();
                // The nvarchar-max type text is stored as plain nvarchar, and a geometry SQL type
                // forces the Geometry field type whatever ToFieldType returned.
                if (sqlType == ServerHelper.SqlType_NvarcharMax) sqlType = SqlDbType.NVarChar.ToString().ToLower();
                if (sqlType == "geometry") type = Field.FieldType.Geometry;
                fieldsOfThisLayer.Add(new Field
                {
                    LayerId = layerId,
                    Name = name,
                    Alias = name,
                    IsIncluded = true,//always include all fields to config file service
                    IsNullable = nullable,
                    IsEditable = true,
                    IsDisplay = false,
                    Type = type,
                    SqlType = sqlType
                });
            }
            // Needs at least two property elements. With [Id, Geom, Name] field 0 is marked for
            // display; with [Id, Name, Geom] field 1 is. Field 0 is also what
            // ToLayerConfigAtFirstTime takes as the id field.
            if (fieldsOfThisLayer[1].Type == Field.FieldType.Geometry)
            {
                fieldsOfThisLayer[0].IsDisplay = true;
            }
            else
            {
                fieldsOfThisLayer[1].IsDisplay = true;
            }
            return mainTableName;
        }

        /// <summary>
        /// With no layers, both extents are left as they are. Otherwise the initial extent is the
        /// first layer's extent, and the full extent is the union of all layer extents: x ranges
        /// [0,10] and [5,20] give xmin 0 and xmax 20.
        /// </summary>
        private static void CalculateInitialAndFullExtentService(ref ServiceConfig serviceConfig)
        {
            if (serviceConfig.LayerConfigs.Count > 0)
            {
                var extents = serviceConfig.LayerConfigs.Select(l => l.Extent).ToList();
                var wkidSpatialReference = new WkidBasedSpatialReference(serviceConfig.SpatialReference);
                serviceConfig.InitialExtent = extents[0];
                serviceConfig.InitialExtent.spatialReference = wkidSpatialReference;
                serviceConfig.FullExtent.xmin = extents.Select(e => e.xmin).Min(x => x);
                serviceConfig.FullExtent.xmax = extents.Select(e => e.xmax).Max(x => x);
                serviceConfig.FullExtent.ymin = extents.Select(e => e.ymin).Min(y => y);
                serviceConfig.FullExtent.ymax = extents.Select(e => e.ymax).Max(y => y);
                serviceConfig.FullExtent.spatialReference = wkidSpatialReference;
            }
        }
        private static void FillIfEmptyTypeIdGeometryExtentForLayerConfig(ref LayerConfig layerConfig)
        {
            var typeOfLayer = string.Empty;
            // A layer with no stored type has one geometry value read from its own data. The
            // runtime class name of that value is parsed into a geometry type, saved through
            // AdminService and set on the config.
            if (!(layerConfig.Type.HasValue))
            {
                // read from DB
                using (var sessionManager = new SessionManager())
                {
                    var session = sessionManager.OpenSessionForLayer(layerConfig);
                    var listOfGeometry = sessionManager.CreateLayerCriteria(layerConfig, session).SetProjection(
                            Projections.ProjectionList().Add(Projections.Property(layerConfig.GeoField))
                        )
                        .SetMaxResults(1)//geomtry,filter
                        .List();
                    if (listOfGeometry.Count == 0)
                    {
                        // An empty layer returns here, leaving GeometryType, Drawing, DrawingInfo,
                        // Relationships and the extent untouched.
                        return;
                    }
                    typeOfLayer = listOfGeometry[0].GetType().Name;
                }
                var geometryType = GeometryTypeMapper.ParseGeometryType(typeOfLayer);
                var adminService = new AdminService();
                adminService.UpdateLayerGeometryType(layerConfig.Id, geometryType);
                layerConfig.Type = geometryType;
            }
            else
            {
                // A stored type is turned into a name with ToString, which gives the same kind of
                // text as the runtime class name read from the data.
                typeOfLayer = layerConfig.Type.ToString();
            }
            layerConfig.GeometryType = GeometryTypeMapper.ResolveGeometryTypeName(typeOfLayer);
            if (string.IsNullOrEmpty(layerConfig.Drawing))//if no drawing info
                layerConfig.Drawing = getDrawing(layerConfig.GeometryType);

            // Json.Decode from System.Web.Helpers turns the drawing JSON into a dynamic object, so
            // malformed stored JSON throws here.
            layerConfig.DrawingInfo = Json.Decode(layerConfig.Drawing);

            if (!string.IsNullOrEmpty(layerConfig.RelationshipsJson))
            {
                layerConfig.Relationships = Json.Decode(layerConfig.RelationshipsJson);
            }

            Extent4Layer(layerConfig);
        }
        /// <summary>
        /// read and culculate extent from database if not set before
        /// </summary>
        /// <param name="layerConfig"></param>
        private static void Extent4Layer(LayerConfig layerConfig)
        {
            // All four bounds equal to zero means the extent was never set. In that case the
            // geometry column of every row is loaded, without a row limit, and each value is cast
            // to a NetTopologySuite Geometry.
            if (layerConfig.Extent.xmin ==0 && layerConfig.Extent.xmax==0 && layerConfig.Extent.ymin==0 && layerConfig.Extent.ymax == 0)//Extent is not set
            {
                using (var sessionManager = new SessionManager())
                {
                    var session = sessionManager.OpenSessionForLayer(layerConfig);
                    var Geometry = sessionManager.CreateLayerCriteria(layerConfig, session)
                        .SetProjection(
                            Projections.ProjectionList().Add(Projections.Property(layerConfig.GeoField))
                        )
                        .List<object>();
                    var listx = new List<double>();
                    var listy = new List<double>();
                    // All vertices of all geometries are flattened into one list, so the extent is
                    // the bounding box of every coordinate. A layer with no rows keeps its zero
                    // extent and is read again the next time the config is built.
                    var geometryCoordinates = Geometry
                        .SelectMany(g => ((IGeometry)g).Coordinates).ToList();
                    listx = geometryCoordinates.Select(c => c.X).ToList();
                    listy = geometryCoordinates.Select(c => c.Y).ToList();
                   
                    if (listx.Count > 0)//if has any data
                    {
                        layerConfig.Extent.xmin = listx.Min(x => x);
                        layerConfig.Extent.xmax = listx.Max(x => x);
                       
                    }

                    if (listy.Count > 0)//if has any data
                    {
                        layerConfig.Extent.ymin = listy.Min(y => y);
                        layerConfig.Extent.ymax = listy.Max(y => y);
                     
                    }

                }
            }
        }
        /// <summary>
        /// get default drawing info based on type of layer
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string getDrawing(string type)
        {
            // Point layers get a simple circle marker and polyline layers a simple solid line;
            // every other geometry type name, including unknown ones, falls through to the simple
            // fill symbol.
            string defaultDrawingJson;
            if (type == "esriGeometryPoint")
            {
                defaultDrawingJson = @"{
                      ""renderer"": {
                        ""type"": ""simple"",
                        ""symbol"": {
                          ""type"": ""esriSMS"",
                          ""style"": ""esriSMSCircle"",
                          ""size"": 10,
                          ""color"": { ""r"": 115, ""g"": 76, ""b"": 0, ""a"": 255 },
                          ""outline"": { ""type"": ""esriSLS"", ""style"": ""esriSLSSolid"", ""color"": { ""r"": 0, ""g"": 0, ""b"": 0, ""a"": 255 }, ""width"": 1 }
                        }, ""label"": """", ""description"": """"
                      }
                    }";//symbol:https://developers.arcgis.com/documentation/core-concepts/rendering/symbols/
                return defaultDrawingJson;
            }
           else if (type == "esriGeometryPolyline")
            {            
                   defaultDrawingJson = @"{
                      ""renderer"": {
                        ""type"": ""simple"",
                        ""symbol"": {
                          ""type"": ""esriSLS"",
                          ""style"": ""esriSLSSolid"",
                          ""color"": {
                            ""r"": 0,
                            ""g"": 92,
                            ""b"": 230,
                            ""a"": 255
                          },
                          ""width"": 0.195
                        },
                      ""label"": """",
						""description"": """"}                      
                    }";              
                return defaultDrawingJson;
            }
            defaultDrawingJson = @"{
				  ""renderer"": {
					""type"": ""simple"",
					""symbol"": {
						""type"": ""esriSFS"",
						""style"": ""esriSFSSolid"",
						""color"":{""r"":215,""g"":215,""b"":24,""a"":1},
						""outline"":{""color"":{""r"":110,""g"":110,""b"":110,""a"":1},""width"":0.4,""type"":""esriSLS"",""style"":""esriSLSSolid""}
						
					},
					""label"": """",
					""description"": """"
				  }
				}";//Simple markers Documentation:https://developers.arcgis.com/javascript/3/jssamples/renderer_simple_marker.html
            return defaultDrawingJson;
        }


        /// <summary>
        /// Closes each service's session factory and then the shared one, and replaces the cache,
        /// so the next GetHostConfig and SessionFactory reads reload everything.
        /// </summary>
        public static void ClearHostConfig()
        {
            if (_hostConfig != null)
            {
                foreach (var sc in _hostConfig.ServiceConfigs)
                {
                    sc.CloseSessionFactory();
                }

            }

           _hostConfig = new HostConfig();
            if(_sessionFactory!=null)
            {
                _sessionFactory.Close();
            }
            // Setting the field to null is what makes the next SessionFactory read build a new
            // factory instead of returning the closed one.
            _sessionFactory = null;
        }
    }
}
