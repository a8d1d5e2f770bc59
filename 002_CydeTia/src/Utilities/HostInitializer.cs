/*
 * Builds and caches the application's process-wide host configuration from catalog data, and holds
 * one shared NHibernate session factory. LoadHostConfig reads folders, services, layers and fields
 * under a lock and turns each layer into a LayerConfig. Building a LayerConfig fills missing
 * fields from the layer's XML mapping and resolves geometry type, drawing info and extent by
 * querying the layer's data. The layer configs are then grouped into ServiceConfigs that each
 * carry a combined extent. GetHostConfig runs that load and then narrows the cached config to what
 * the current request's identity may see, while ResetHostConfig closes the factories and empties
 * the cache so the next call rebuilds everything.
 */
using NHibernate;
using System.Data.SqlClient;
using NHibernate.Cfg;
using System.Configuration;
using System.IO;
using System.Web;
using System.Linq;
using NHibernate.Criterion;
using System.Collections.Generic;
using CydeTia.Models.AdminViewModels;
using CydeTia.Configs;
using CydeTia.Models;
using System.Xml;
using System.Data;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System.Web.Helpers;
using System.Security.Claims;
using System.Threading;
using System.Web.UI;
using System.Collections;
using CydeTia.Models.AccountViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;

namespace Hosting
{
    /// <summary>
    /// Provides methods to initialize and access the host's configurations and session.
    /// This class cannot be inherited.
    /// </summary>
    internal sealed class HostConfigLoader
    {
        #region [ Gloabl Variablies ]

        /// <summary>
        /// Cache filled lazily by LayerNames; null means it has not been loaded yet.
        /// </summary>
        private static Dictionary<int, string> layerNames;
        /// <summary>
        /// Shared factory created by CreateSessionFactory and closed and cleared by
        /// ResetHostConfig.
        /// </summary>
        private static ISessionFactory sessionFactory;
        /// <summary>
        /// Guards LoadHostConfig so that concurrent first callers build the shared CurrentConfig
        /// only once.
        /// </summary>
        private static readonly object configLock = new object();

        private static readonly HostConfigLoader instance = new HostConfigLoader();

        /// <summary>
        /// Public and mutable shared state; ResetHostConfig swaps in an empty HostConfig, which
        /// LoadHostConfig treats as not loaded.
        /// </summary>
        public static HostConfig CurrentConfig = new HostConfig();
        #endregion

        #region [ Properties ]

        private static Dictionary<int, string> LayerNamesCache
        {
            get
            {
                return layerNames;
            }
            set
            {
                layerNames = value;
            }
        }

        /// <summary>
        /// On first call, reads every row of the "SR" criteria through the current session and keys
        /// each row's "Wkt" value by its "Id". A duplicate Id makes Dictionary.Add throw before the
        /// cache is assigned, so the cache stays null and the next call queries again.
        /// </summary>
        public static Dictionary<int, string> LayerNames()
        {
            {
                if (LayerNamesCache == null)
                {
                    var names = new Dictionary<int, string>();

                    var rows = CydeTia.Sessions.SessionHelper.CurrentSession()
                                       .CreateCriteria("SR")
                                       .List<Hashtable>();

                    foreach (var item in rows)
                    {
                        names.Add((int)item["Id"], (string)item["Wkt"]);
                    }
                    LayerNamesCache = names;
                }
                return LayerNamesCache;
            }
        }

        public static ISessionFactory GetSessionFactory()
        {
            return sessionFactory;
        }

        public static void SetSessionFactory(ISessionFactory value)
        {
            sessionFactory = value;
        }

        /// <summary>
        /// Builds the factory only when none is stored; otherwise it returns the existing one. The
        /// default NHibernate configuration is read first and then overridden with a command
        /// timeout of 1000 and the named connection string. Every *.hbm.xml file in a folder under
        /// the application root is then added as a mapping.
        /// </summary>
        public static ISessionFactory CreateSessionFactory()
        {
            if (GetSessionFactory() == null)
            {
                var cfg = new NHibernate.Cfg.Configuration();
                cfg.Configure();
                cfg.SetProperty("command_timeout", 1000.ToString());
                var conn = ConfigurationManager.ConnectionStrings["MyGeoLocalserverconn"].ConnectionString;
                cfg.SetProperty("connection.connection_string", conn);
                var di = new DirectoryInfo(string.Format("{0}{1}", HttpRuntime.AppDomainAppPath, "XHjcC96vpPGLkbwX3Nx.4.0.0.0"));
                var files = di.GetFiles("*.hbm.xml").Select(f => f.FullName).ToList();
                foreach (var file in files)
                {
                    cfg.AddXmlFile(file);
                }

                // The factory is stored only after BuildSessionFactory returns, so if the build
                // throws, nothing is stored and the next call retries.
                SetSessionFactory(cfg.BuildSessionFactory());
            }

            return GetSessionFactory();
        }

        #endregion

        #region [ Constructors ]

        /// <summary>
        /// Initializes a new instance of the <see cref="HostConfigLoader"/> class.
        /// </summary>
        private HostConfigLoader()
        {
        }

        /// <summary>
        /// Gets the current immutable instance of the <see cref="HostConfigLoader"/> class.
        /// </summary>
        /// <returns>The current instance of <see cref="HostConfigLoader"/> class.</returns>
        public static HostConfigLoader GetInstance()
        {
            return instance;
        }
        #endregion

        /// <summary>
        /// Loading must come first so that the filtering step has a populated CurrentConfig to
        /// select from.
        /// </summary>
        internal static HostConfig GetHostConfig()
        {
            LoadHostConfig();
            return LoadConfigsBasedOnCurrentIdentity();
        }

        /// <summary>
        /// Loads the host configuration when it has not been loaded yet.
        /// </summary>
        public static HostConfig LoadHostConfig()
        {
            lock (configLock)
            {
                // Both collections being empty is the only "not loaded" marker, so a catalog with
                // no folders and no services is read again on every call.
                if (CurrentConfig.ServiceConfigs.Count == 0 && CurrentConfig.Folders.Count == 0)
                {
                    var adminMethods = new Admin.Layers.CatalogManager();
                    var adminFieldMethods = new FieldAdmin.FieldManager();
                    var configMethods = new ConnectionAdmin.ConnectionManager2();

                    var folders = adminMethods.GetFolders();
                    var services = adminMethods.GetServices();
                    var layers = adminMethods.GetLayers();

                    configMethods.LoadConnections();
                    var fields = adminFieldMethods.LoadFields(true);

                    // Building the layer configs can query each layer's table and write back table
                    // names, fields and geometry types to the catalog.
                    var layerConfigs = CreateLayerConfigs(layers, fields, adminMethods);

                    // Folders must be set before BuildServiceConfig runs, because it looks up each
                    // service's folder name in CurrentConfig.Folders.
                    CurrentConfig.Folders = folders;
                    CurrentConfig.ServiceConfigs = new List<ServiceConfig>();

                    foreach (var item in services)
                    {
                        var serviceConfig = BuildServiceConfig(layerConfigs.Where(l => l.ServiceId == item.Id).ToList(), item);
                        // When two services share an Id, the first one added is kept and the later
                        // ones are skipped.
                        if (!CurrentConfig.ServiceConfigs.Select(s => s.Id).ToArray().Contains(serviceConfig.Id))
                        {
                            CurrentConfig.ServiceConfigs.Add(serviceConfig);
                        }
                    }
                }

                return CurrentConfig;
            }
        }

        /// <summary>
        /// UIId is the layer's position within its service, so three layers get 0, 1 and 2. Single
        /// throws if the service's FolderId matches no folder or more than one.
        /// </summary>
        public static ServiceConfig BuildServiceConfig(List<LayerConfig> layerConfigs, Service s)
        {
            for (int i = 0; i < layerConfigs.Count; i++)
            {
                layerConfigs[i].UIId = i;
            }


            var sc = new ServiceConfig(s, layerConfigs);
            sc.Folder = CurrentConfig.Folders.Single(f => f.Id == s.FolderId).Name;
            InitializeExtent(ref sc);
            return sc;


        }

        /// <summary>
        /// Loads the avaliable config based on current identity. It will filter the service item
        /// and show the allowed ones to the current user or to an anonymous user.
        /// </summary>
        private static HostConfig LoadConfigsBasedOnCurrentIdentity()
        {
            // Anonymous requests see only the services flagged IsAllowAnonymous.
            if (!HttpContext.Current.Request.IsAuthenticated)
            {
                return LoadAnonymousConfigs(CurrentConfig.ServiceConfigs.Where(s => s.IsAllowAnonymous).ToList());
            }
            // The cast expects the thread principal to be a ClaimsPrincipal.
            var claims = (ClaimsPrincipal)Thread.CurrentPrincipal;

            //returns all Avaliable services
            if (claims.Claims.Where(c => c.Type == "role").Select(c => c.Value).FirstOrDefault() == Role.Admin.ToString())
            {
                // Admins receive the shared CurrentConfig itself, not a filtered copy, so any
                // change made by a caller affects every later request.
                return CurrentConfig;
            }

            //returns authorized services
            var servicesId = claims.Claims.Where(c => c.Type == "ClaimTypeServices").Select(c => c.Value).SingleOrDefault();
            // The "ClaimTypeServices" value is null when the claim is absent, and SingleOrDefault
            // throws when there is more than one such claim.
            var idToArray = UserAccountManagement.UserAccountService.ParseServiceIds(servicesId);
            // Authenticated non-admin users see the services listed in their claim plus every
            // anonymous-allowed service.
            return LoadAnonymousConfigs(CurrentConfig.ServiceConfigs.Where(s => idToArray.Contains(s.Id) || s.IsAllowAnonymous).ToList());

        }

        /// <summary>
        /// Loads the anonymous configs.
        /// </summary>
        /// <returns>List service configs</returns>
        private static HostConfig LoadAnonymousConfigs(List<ServiceConfig> services)
        {
            // Only folders that hold a visible service are kept; for example, services in folders
            // 2, 2 and 5 yield folders 2 and 5.
            var foldersId = services.Select(s => s.FolderId).Distinct().ToList();
            var folders = CurrentConfig.Folders.Where(f => foldersId.Contains(f.Id)).ToList();
            return new HostConfig { ServiceConfigs = services, Folders = folders };
        }


        /// <summary>
        /// Each layer receives only the fields whose LayerId matches it, together with a fresh
        /// FieldManager that is used if its fields need saving.
        /// </summary>
        private static List<LayerConfig> CreateLayerConfigs(List<Layer> layers, List<Field> fields, Admin.Layers.CatalogManager methods)
        {
            var fieldMethods = new FieldAdmin.FieldManager();
            var layerConfigs = new List<LayerConfig>();


            foreach (var item in layers)
            {
                var layerFields = fields.Where(f => f.LayerId == item.Id).ToList();
                var lc = BuildLayerConfig(methods, fieldMethods, item, layerFields);
                layerConfigs.Add(lc);
            }
            return layerConfigs;
        }


        /// <summary>
        /// After loading, the first field becomes the id field and the first Geometry-typed field
        /// becomes the geometry field, which is null if there is none. Both are removed from the
        /// attribute list that is passed on. An empty field list makes fields[0] throw.
        /// </summary>
        public static LayerConfig BuildLayerConfig(Admin.Layers.CatalogManager methodAdmin, FieldAdmin.FieldManager fieldadmin, Layer layer, List<Field> fields)
        {
            fields = GetLayerFields(methodAdmin, fieldadmin, layer, fields);
            var idField = fields[0].Name;
            var geomtryField = fields.Where(f => f.Type == CydeTia.Models.Field.FieldType.Geometry).FirstOrDefault()?.Name;
            fields = fields.Where(f => f.Name != idField && f.Name != geomtryField).ToList();
            return CreateLayerConfig(fields, idField, geomtryField, layer);
        }




        /// <summary>
        /// When the layer has no fields yet, reads them from its XML mapping, stores the table name and saves the fields.
        /// </summary>
        /// <returns>
        /// If List count > 0 then return list
        /// If List count = 0 then return inserted field</returns>
        private static List<Field> GetLayerFields(Admin.Layers.CatalogManager methodAdmin, FieldAdmin.FieldManager fieldadmin, Layer layer, List<Field> fields)
        {
            // Fields are parsed from the mapping only when the catalog has none for this layer.
            // Passing null managers skips storing the table name and saving the fields. When
            // saving happens, the list is replaced by whatever SaveFields returns.
            if (fields.Count == 0)
            {
                var xmlMapping = ParseFieldsFromMapping(layer.XmlMapping, layer.Id, ref fields);
                if (methodAdmin != null)
                {
                    methodAdmin.SetTableName(layer.Id, xmlMapping);
                }


                if (fieldadmin != null)
                {
                    fields = fieldadmin.SaveFields(fields);
                }
            }


            return fields;

        }



        public static LayerConfig CreateLayerConfig(List<Field> fields, string idField, string geomtryField, Layer layer)
        {
            // SingleOrDefault throws if more than one field is marked IsDisplay; if none is
            // marked, the id field is used.
            var displayMethodQuery = fields.SingleOrDefault(d => d.IsDisplay == true);

            var lc = new LayerConfig(layer);
            lc.Fields = fields;
            lc.DisplayField = displayMethodQuery?.Name;

            if (string.IsNullOrEmpty(lc.DisplayField))
            {
                lc.DisplayField = idField;
            }

            lc.IdField = idField;
            lc.GeoField = geomtryField;



            // This call may query the layer's data, fill in the geometry type, drawing,
            // relationships and extent, and persist the geometry type.
            ValidateDrawType(ref lc);

            return lc;
        }

        /// <summary>
        /// Expects the root element's first child to be the class mapping, with a "table" attribute
        /// whose backticks are trimmed, so "`Roads`" gives "Roads". Each child node of that element
        /// becomes a field and must carry a "name" attribute.
        /// </summary>
        public static string ParseFieldsFromMapping(string xmlString, int id, ref List<Field> fields)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlString);

            XmlNode node = doc.DocumentElement.ChildNodes[0];
            var tableName = node.Attributes["table"].Value.Trim('`');
            foreach (XmlNode item in node.ChildNodes)
            {
                var textInnerColumn = item.Attributes["name"].Value;
                var textInnerColumnAlia = item.Attributes["column"]?.Value;
                // The not-null and sql-type values come from the first child element of each
                // property; a missing not-null leaves the field non-nullable.
                var isNullableInner = item.ChildNodes[0]?.Attributes["not-null"]?.Value;
                var isNullable = false;

                if (!string.IsNullOrEmpty(isNullableInner))
                {
                    isNullable = !bool.Parse(isNullableInner);
                }
                var columnColumnType = item.ChildNodes[0]?.Attributes["sql-type"]?.Value;

                // A property without sql-type is typed as "Int" before mapping.
                if (string.IsNullOrEmpty(columnColumnType))
                {
                    columnColumnType = SqlDbType.Int.ToString();
                }
                var finalType = TypeMapping.FieldTypeMapper.ParseSqlFieldType(columnColumnType);



                // The stored SqlType is lowercased, and "nvarchar(max)" is stored as "nvarchar". A
                // "geometry" column is forced to the Geometry field type whatever the mapper
                // returned.
                columnColumnType = columnColumnType.ToLower();
                if (columnColumnType == "nvarchar(max)")
                {
                    columnColumnType = SqlDbType.NVarChar.ToString().ToLower();
                }
                if (columnColumnType == "geometry")
                {
                    finalType = CydeTia.Models.Field.FieldType.Geometry;
                }





                fields.Add(new Field
                {
                    LayerId = id,
                    Name = textInnerColumn,
                    Alia = textInnerColumn,
                    IsIncluded = true,
                    IsNullable = isNullable,
                    IsEditable = true,
                    IsDisplay = false,
                    Type = finalType,
                    SqlType = columnColumnType
                }
                    );

            }

            // Picks the display field from the first two fields and needs at least two mapped
            // children. With columns id, geom, name the id is displayed; with id, name, geom the
            // name is displayed.
            if (fields[1].Type == CydeTia.Models.Field.FieldType.Geometry)
            {

                fields[0].IsDisplay = true;


            }
            else
            {
                fields[1].IsDisplay = true;
            }

            return tableName;


        }

        /// <summary>
        /// InitialExtent takes the first layer's extent, and FullExtent is the bounding box over
        /// all layers. For example, x ranges 0..10 and -5..3 give xmin -5 and xmax 10. A service
        /// with no layers leaves both extents untouched.
        /// </summary>
        internal static void InitializeExtent(ref ServiceConfig s)
        {
            if (s.LayerConfigs.Count > 0)
            {
                s.InitialExtent = s.LayerConfigs[0].Extent;

                var layerExtents = s.LayerConfigs.Select(l => l.Extent).ToList();
                s.FullExtent.xmin = layerExtents.Select(e => e.xmin).Select(x => x).Min();
                s.FullExtent.xmax = layerExtents.Select(e => e.xmax).Select(x => x).Max();
                s.FullExtent.ymin = layerExtents.Select(e => e.ymin).Select(y => y).Min();
                s.FullExtent.ymax = layerExtents.Select(e => e.ymax).Select(y => y).Max();
            }
        }

        private static void ValidateDrawType(ref LayerConfig lc)
        {
            //getting geometry 
            string Sqltype = "";
            // A null Type means no geometry type has been stored yet. In that case one geometry
            // value is read, its runtime type name is parsed, and the result is saved to the
            // catalog and the config. If the layer has no rows, the method returns early and skips
            // the drawing, relationships and extent setup.
            if (lc.Type == null)
            {
                var adminInformationMethods = new DataSessions.SessionProvider();
                var s = adminInformationMethods.OpenCatalogSession(lc);

                var query = adminInformationMethods.CreateLayerCriteria(lc, s)
                                 .SetProjection(NHibernate.Criterion.Projections.ProjectionList()
                                    .Add(NHibernate.Criterion.Projections.Property(lc.GeoField))).SetMaxResults(1);


                var result = query.List();
                adminInformationMethods.Dispose();

                if (result.Count == 0)
                {
                    return;
                }
                Sqltype = result[0].GetType().Name;
                GeometryType geoType = GeometryConversion.GeometryTypeHelper.ParseGeometryType(Sqltype);
                var adminMethods = new Admin.Layers.CatalogManager();
                adminMethods.SetGeometryType(lc.Id, geoType);
                lc.Type = geoType;
            }
            else
            {
                // A stored type is converted through its string name, the same path the runtime
                // type name takes.
                Sqltype = lc.Type.ToString();
            }
            lc.GeometryType = GeometryConversion.GeometryTypeHelper.ResolveGeometryName(Sqltype);
            //Drrawing  
            if (string.IsNullOrEmpty(lc.Drawing))
            {
                // A layer without its own drawing gets a default simple renderer chosen by
                // geometry name before the JSON is decoded.
                lc.Drawing = GetDrawingForSpecificGeometry(lc.GeometryType);
            }
            lc.DrawingInfo = Json.Decode(lc.Drawing);
            if (!string.IsNullOrEmpty(lc.RelationshipsJson))
            {
                // Relationships are decoded only when relationship JSON is present; otherwise the
                // property is left as it is.
                lc.Relationships = Json.Decode(lc.RelationshipsJson);
            }

            InitialVia(lc);
        }

        /// <summary>
        /// An extent is computed only when the layer has a geometry field and all four bounds are
        /// zero, which is treated as unset. Every geometry of the layer is read and the minimum and
        /// maximum are taken over all their coordinates. A layer without rows keeps a zero extent,
        /// so it is queried again on the next build.
        /// </summary>
        internal static void InitialVia(LayerConfig lc)
        {
            if (lc.GeoField != null && lc.Extent.xmin == 0 && lc.Extent.xmax == 0 && lc.Extent.ymin == 0 && lc.Extent.ymax == 0)
            {
                var adminInformationMethods = new DataSessions.SessionProvider();
                var s = adminInformationMethods.OpenCatalogSession(lc);
                var query = adminInformationMethods.CreateLayerCriteria(lc, s)
                                 .SetProjection(Projections.ProjectionList()
                                    .Add(Projections.Property(lc.GeoField)));
                // The cast expects the query to return a List<object> whose items are
                // NetTopologySuite geometries.
                var Geometrys = (List<object>)query.List();
                adminInformationMethods.Dispose();
                var xmins = new List<double>();
                var ymins = new List<double>();
                var allCoordinates = Geometrys.SelectMany(g => ((IGeometry)g).Coordinates).ToList();
                xmins = allCoordinates.Select(c => c.X).ToList();
                ymins = allCoordinates.Select(c => c.Y).ToList(); ;
                if (xmins.Count > 0)
                {
                    lc.Extent.xmin = xmins.Min(r => r);
                    lc.Extent.xmax = xmins.Max(r => r);
                }
                if (ymins.Count > 0)
                {
                    lc.Extent.ymin = ymins.Min(r => r);
                    lc.Extent.ymax = ymins.Max(r => r);
                }
            }
        }

        /// <summary>
        /// Polygons get a solid fill with a grey outline, polylines get a solid line, and any other
        /// name, including null, gets a circle marker.
        /// </summary>
        private static string GetDrawingForSpecificGeometry(string type)
        {
            string drw;
            if (type == "esriGeometryPolygon")
            {
                drw = "{\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSFS\",\"style\":\"esriSFSSolid\",\"color\":[115,76,0,255],\"outline\":{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[110,110,110,255],\"width\":1}}},\"labelingInfo\":null}";
            }
            else if (type == "esriGeometryPolyline")
            {
                drw = "{\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[171,205,102,150],\"width\":1}},\"labelingInfo\":null}";
            }
            else
            {
                drw = "{\"labelingInfo\":[],\"transparency\":0,\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[0,13,255,255],\"size\":7.5,\"yoffset\":0,\"xoffset\":0,\"angle\":0,\"outline\":{\"color\":[6,19,245,255],\"width\":2}}}}";
            }
            return drw;
        }

        /// <summary>
        /// Closes each service's session factory, replaces CurrentConfig with an empty config, and
        /// then closes and clears the shared factory. After this, GetHostConfig and
        /// CreateSessionFactory both rebuild from scratch.
        /// </summary>
        public static void ResetHostConfig()
        {
            if (CurrentConfig != null)
            {
                foreach (var item in CurrentConfig.ServiceConfigs)
                {
                    item.CloseSessionFactory();
                }
            }
            CurrentConfig = new HostConfig();
            if (GetSessionFactory() != null)
            {
                GetSessionFactory().Close();
            }
            SetSessionFactory(null);
        }
    }
}
