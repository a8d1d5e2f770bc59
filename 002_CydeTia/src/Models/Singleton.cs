/*
 * Keeps process-wide static state for the application: a lazily loaded map of spatial reference
 * ids to WKT, an NHibernate session factory built from config and mapping files, and a HostConfig
 * of folders, services and layers. GetHostConfig builds the full HostConfig on first use and then
 * returns a view filtered by the current request's user. Building a layer's config takes its
 * stored fields, or parses them from the layer's XML mapping. The id field is the first field and
 * the geometry field is the first Geometry-typed field. The geometry type and extent are queried
 * from the layer's data when they are not yet set. ClearHostConfig drops the host config and
 * session factory so the next access rebuilds them.
 */
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services;
using CydeTia.Configs;
using CydeTia.Adapters;
using CydeTia.Helpers.GeometryHandler;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Helpers;
using System.Xml;
using System.Configuration;
using NHibernate;
using NHibernate.Cfg;
using Field = CydeTia.Models.AdminViewModels.Field;
using CydeTia.Helpers;
using NHibernate.Criterion;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace CydeTia.Models
{
    internal sealed class Singleton
    {
        private static Dictionary<int, string> _sRs { get; set; }

        public static Dictionary<int, string> SRs
        {
            get
            {
                if (_sRs == null)
                {
                    var sRs = new Dictionary<int, string>();

                    // The entity name "SR" is queried by string and each row is cast to a
                    // Hashtable keyed by property name. A duplicate Id makes Dictionary.Add throw.
                    var tempSRs = ContextPerRequest.Session.CreateCriteria("SR").List();
                    foreach (Hashtable tempSR in tempSRs)
                    {
                        sRs.Add((int)tempSR["Id"], (string)tempSR["Wkt"]);
                    }
                    _sRs = sRs;
                }
                return _sRs;
            }
        }

        /// <summary>
        /// Returns the same dictionary instance as SRs, so it triggers the same lazy load.
        /// </summary>
        public static Dictionary<int, string> Lookup => SRs;

        /// <summary>
        /// Null means the next SessionFactory access builds a new factory. ClearHostConfig sets it
        /// back to null after closing it.
        /// </summary>
        public static ISessionFactory _sessionFactory { get; set; }

        public static ISessionFactory SessionFactory
        {
            get
            {
                if (_sessionFactory == null)
                {
                    var configuration = new NHibernate.Cfg.Configuration();
                    // Configure() loads the default NHibernate configuration first, so the
                    // properties set below override it.
                    configuration.Configure();

                    configuration.SetProperty("adonet.batch_size", 1000.ToString());
                    // The connection string is rebuilt from DefaultConnection keeping only the
                    // server, catalog, user and password. Any other keyword in the configured
                    // string is not carried over.
                    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString);
                    var connectionString = string.Format("Server={0};initial catalog={1};Type System Version=SQL Server 2012;User Id={2};Password={3};",
                        sqlConnectionStringBuilder.DataSource, sqlConnectionStringBuilder.InitialCatalog,
                        sqlConnectionStringBuilder.UserID, sqlConnectionStringBuilder.Password);
                    configuration.SetProperty("connection.connection_string", connectionString);

                    // Every *.hbm.xml file in MetaDataConfigFiles under the application root is
                    // added as a mapping before the factory is built.
                    var d = new DirectoryInfo(string.Format("{0}/{1}", HttpRuntime.AppDomainAppPath, "MetaDataConfigFiles"));

                    //Loop through all of the files in the directory.
                    foreach (var fullPath in d.GetFiles("*.hbm.xml").Select(f => f.FullName).ToList())
                    {
                        configuration.AddXmlFile(fullPath);
                    }
                    _sessionFactory = configuration.BuildSessionFactory();
                }
                return _sessionFactory;
            }
        }

        /// <summary>
        /// Created eagerly; the private constructor means this is the only instance.
        /// </summary>
        private static readonly Singleton instance = new Singleton();

        /// <summary>
        /// Shared by every request. Empty ServiceConfigs and Folders lists mean it has not been
        /// loaded yet.
        /// </summary>
        public static HostConfig _hostConfig = new HostConfig();

        private static readonly object _hostConfigLock = new object();

        private Singleton()
        {
        }

        public static Singleton Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// GetFullHostConfig must run first, because the filter reads _hostConfig directly.
        /// </summary>
        internal static HostConfig GetHostConfig()
        {
            GetFullHostConfig();

            var result = _filterMetadataByUser();

            return result;
        }

        public static HostConfig GetFullHostConfig()
        {
            // The lock covers only the check-and-build block, so concurrent first callers wait
            // instead of building twice. The return reads the field outside the lock.
            lock (_hostConfigLock)
            if (_hostConfig.ServiceConfigs.Count == 0 && _hostConfig.Folders.Count == 0)
            {
                AdminService _adminService = new AdminService();
                FieldService _fieldService = new FieldService();
                ConnectionService connectionService = new ConnectionService();

                var folders = _adminService.ListFolders();
                var services = _adminService.ListServices();
                var layers = _adminService.ListLayers();

                connectionService.ListConnections();
                var fields = _fieldService.ListField(true);

                // Layer configs are built before the service loop so each service can pick its
                // layers by ServiceId.
                var layerConfigs = _generateLayerConfigs(layers, fields, _adminService);

                _hostConfig.Folders = folders;
                _hostConfig.ServiceConfigs = new List<ServiceConfig>();

                foreach (var service in services)
                {
                    var layerConfigsOfthisService = layerConfigs.Where(l => l.ServiceId == service.Id).ToList();

                    var serviceConfig = CreateServiceConfig(layerConfigsOfthisService, service);

                    // When two services share an Id, only the first one is kept.
                    if (!_hostConfig.ServiceConfigs.Select(s => s.Id).ToArray().Contains(serviceConfig.Id))
                        _hostConfig.ServiceConfigs.Add(serviceConfig);
                }
            }
            return _hostConfig;
        }

        /// <summary>
        /// Each service's layers get UIId 0..n−1 in list order, so UIIds are unique only within one
        /// service. Single throws if the service's FolderId matches no folder or matches several,
        /// so Folders must already be set.
        /// </summary>
        public static ServiceConfig CreateServiceConfig(List<LayerConfig> layerConfigsOfthisService, Service service)
        {
            for (int i = 0; i < layerConfigsOfthisService.Count; i++)
            {
                layerConfigsOfthisService[i].UIId = i;
            }
            var serviceConfig = new ServiceConfig(service, layerConfigsOfthisService);
            serviceConfig.Folder = _hostConfig.Folders.Single(f => f.Id == service.FolderId).Name;

            _gennerateServiceExtent(ref serviceConfig);

            return serviceConfig;
        }

        private static HostConfig _filterMetadataByUser()
        {
            // Anonymous requests see only services flagged IsAllowAnonymous.
            if (!HttpContext.Current.Request.IsAuthenticated)
            {
                return _toHostConfig(_hostConfig.ServiceConfigs.Where(s => s.IsAllowAnonymous).ToList());
            }

            // Only the first "role" claim is used. An Admin receives the shared _hostConfig object
            // itself, not a copy.
            var principal = (System.Security.Claims.ClaimsPrincipal)Thread.CurrentPrincipal;
            var roleOfCurrentUser = principal.Claims.Where(c => c.Type == "role").Select(c => c.Value).FirstOrDefault();

            if (roleOfCurrentUser == Role.Admin.ToString())
            {
                return _hostConfig;
            }
            else
            {
                // SingleOrDefault throws if the user has more than one ClaimTypeServices claim.
                // Other users get their listed services plus all anonymous ones.
                var userClaimValue = principal.Claims.Where(c => c.Type == "ClaimTypeServices")
                    .Select(c => c.Value).SingleOrDefault();

                var servicesId = AccountService.StringToServices(userClaimValue);

                return _toHostConfig(_hostConfig.ServiceConfigs.Where(s => servicesId.Contains(s.Id) || s.IsAllowAnonymous).ToList());
            }
        }

        /// <summary>
        /// Folders are narrowed to those that hold at least one selected service. The returned
        /// HostConfig has new lists but the same ServiceConfig objects.
        /// </summary>
        private static HostConfig _toHostConfig(List<ServiceConfig> servicesConfigs)
        {
            var foldersId = servicesConfigs.Select(s => s.FolderId).Distinct().ToList();
            var folders = _hostConfig.Folders.Where(f => foldersId.Contains(f.Id)).ToList();

            return new HostConfig
            {
                ServiceConfigs = servicesConfigs,
                Folders = folders
            };
        }

        private static List<LayerConfig> _generateLayerConfigs(List<Layer> layers, List<AdminViewModels.Field> fields, AdminService _adminService)
        {
            FieldService _fieldService = new FieldService();

            var result = new List<LayerConfig>();
            foreach (var layer in layers)
            {
                var fieldsOfThisLayer = fields.Where(f => f.LayerId == layer.Id).ToList();

                var layerConfig = ToLayerConfigAtFirstTime(_adminService, _fieldService, layer, fieldsOfThisLayer);

                result.Add(layerConfig);
            }
            return result;
        }

        /// <summary>
        /// Example: fields [ID, SHAPE, NAME] where SHAPE is Geometry give idField ID, geometry
        /// field SHAPE and attribute fields [NAME]. FirstOrDefault(...).Name throws if no field is
        /// Geometry-typed.
        /// </summary>
        public static LayerConfig ToLayerConfigAtFirstTime(AdminService _adminService, FieldService _fieldService, Layer layer, List<AdminViewModels.Field> fieldsOfThisLayer)
        {
            fieldsOfThisLayer = InsertFieldOfLayer(_adminService, _fieldService, layer, fieldsOfThisLayer);

            string idField = fieldsOfThisLayer[0].Name;//suppose that the first field is always the id of shapefile
            string geomtryField = fieldsOfThisLayer.Where(f => f.Type == Field.FieldType.Geometry).FirstOrDefault().Name;//the first field of geometry type is the geometry of the shapefile

            fieldsOfThisLayer = fieldsOfThisLayer.Where(f => f.Name != idField && f.Name != geomtryField).ToList();//filter out idField & geometryField

            return ToLayerConfig(fieldsOfThisLayer, idField, geomtryField, layer);
        }

        /// <summary>
        /// Fields are generated only when none are stored for the layer. A null service skips its
        /// persistence step, and the parsed list is then returned as is.
        /// </summary>
        private static List<AdminViewModels.Field> InsertFieldOfLayer(AdminService _adminService, FieldService _fieldService, Layer layer, List<AdminViewModels.Field> fieldsOfThisLayer)
        {
            if (fieldsOfThisLayer.Count == 0)
            {
                string tableName = GenerateField(layer.XmlMapping, layer.Id, ref fieldsOfThisLayer);

                if (_adminService != null)
                {
                    _adminService.UpdateLayerTableName(layer.Id, tableName);
                }

                if (_fieldService != null)
                {
                    fieldsOfThisLayer = _fieldService.InsertFields(fieldsOfThisLayer);
                }
            }

            return fieldsOfThisLayer;
        }

        /// <summary>
        /// The display field is the one field flagged IsDisplay; SingleOrDefault throws if several
        /// are flagged. With no flag, the id field is used. The id and geometry fields are already
        /// filtered out of this list, so an id field flagged by GenerateField also ends up here
        /// through that fallback.
        /// </summary>
        public static LayerConfig ToLayerConfig(List<AdminViewModels.Field> fieldsOfThisLayer, string idField, string geomtryField, Layer layer)
        {
            var layerConfig = new LayerConfig(layer);
            layerConfig.Fields = fieldsOfThisLayer;
            layerConfig.DisplayField = fieldsOfThisLayer.SingleOrDefault(f => f.IsDisplay)?.Name;
            if (string.IsNullOrEmpty(layerConfig.DisplayField))
            {
                layerConfig.DisplayField = idField;
            }

            layerConfig.IdField = idField;
            layerConfig.GeoField = geomtryField;

            _generateExtentAndGeometryTypeAndDrawingInfo(ref layerConfig);

            return layerConfig;
        }

        public static string GenerateField(string xmlMapping, int layerId, ref List<AdminViewModels.Field> fieldsOfThisLayer)
        {
            XmlDocument oDoc = new XmlDocument();
            oDoc.LoadXml(xmlMapping);

            // The mapping's first root child is taken as the class node. Its table attribute,
            // stripped of backticks, is returned as the table name.
            var classNode = oDoc.DocumentElement.ChildNodes[0];
            var tableName = classNode.Attributes["table"].Value.Trim('`');
            foreach (XmlNode node in classNode.ChildNodes)
            {
                // Each child of the class node becomes one field. A "name" attribute is required,
                // and "not-null" and "sql-type" are read from the node's first child when present.
                var name = node.Attributes["name"].Value;
                var type = node.Attributes["type"]?.Value;
                var isNullable = node.ChildNodes[0]?.Attributes["not-null"]?.Value;
                // Example: not-null="true" stores IsNullable false, and a missing attribute also
                // stores false.
                bool isNotNullable = false;//because attribute not-null is opposite of isNullable
                if (!string.IsNullOrEmpty(isNullable))
                {
                    isNotNullable = !bool.Parse(isNullable);
                }

                string sqlType = node.ChildNodes[0]?.Attributes["sql-type"]?.Value;
                if (string.IsNullOrEmpty(sqlType))
                {
                    // A missing sql-type defaults to "Int". The type parser gets the original
                    // casing, and lowercasing happens afterwards.
                    sqlType = System.Data.SqlDbType.Int.ToString();
                }

                Field.FieldType atype = TypeMapping.FieldTypeMapper.ParseSqlFieldType(sqlType);

                sqlType = sqlType.ToLower();
                // "nvarchar(max)" is stored as plain "nvarchar".
                if (sqlType == "nvarchar(max)")
                {
                    sqlType = System.Data.SqlDbType.NVarChar.ToString().ToLower();
                }

                if (sqlType == "geometry")
                {
                    atype = Field.FieldType.Geometry;
                }

                fieldsOfThisLayer.Add(new AdminViewModels.Field
                {
                    LayerId = layerId,
                    Name = name,
                    Alia = name,
                    IsIncluded = true,
                    IsNullable = isNotNullable,
                    IsEditable = true,
                    IsDisplay = false,
                    Type = atype,
                    SqlType = sqlType
                });
            }

            // At least two child nodes are needed here, or the index throws. Example: [id, geom,
            // name] flags id, while [id, name, geom] flags name.
            if (fieldsOfThisLayer[1].Type == Field.FieldType.Geometry)
            {
                fieldsOfThisLayer[0].IsDisplay = true;//first field is always idField
            }
            else
            {
                fieldsOfThisLayer[1].IsDisplay = true;//second field . In the case user insert geomField as first field
            }

            return tableName;
        }

        /// <summary>
        /// InitialExtent is the first layer's extent. FullExtent is the bounding box of all layer
        /// extents. Example: (0,0)-(10,5) and (-2,3)-(4,8) give (-2,0)-(10,8). With no layers, both
        /// extents stay as constructed.
        /// </summary>
        private static void _gennerateServiceExtent(ref ServiceConfig serviceConfig)
        {

            if (serviceConfig.LayerConfigs.Count > 0)
            {
                serviceConfig.InitialExtent = serviceConfig.LayerConfigs[0].Extent;

                var extents = serviceConfig.LayerConfigs.Select(l => l.Extent).ToList();

                serviceConfig.FullExtent.xmin = extents.Select(e => e.xmin).Min(x => x);
                serviceConfig.FullExtent.xmax = extents.Select(e => e.xmax).Max(x => x);
                serviceConfig.FullExtent.ymin = extents.Select(e => e.ymin).Min(y => y);
                serviceConfig.FullExtent.ymax = extents.Select(e => e.ymax).Max(y => y);
            }
        }

        private static void _generateExtentAndGeometryTypeAndDrawingInfo(ref LayerConfig layerConfig)
        {
            string geometryType = "";

            // With no stored type, one geometry value is read and its runtime class name is mapped
            // to the enum, which is persisted and cached on the config.
            if (layerConfig.Type == null)
            {
                var helper = new DynamicSessionHelper();

                var _session = helper.Session(layerConfig);

                var geometres = helper.CreateCustomCriteria(layerConfig, _session)
                    .SetProjection(Projections.ProjectionList()
                        .Add(Projections.Property(layerConfig.GeoField))).SetMaxResults(1).List();

                // List() has already materialised the rows, so disposing the helper here does not
                // affect geometres.
                helper.Dispose();

                // An empty layer returns early, skipping drawing info, relationships and the
                // extent computation; Type stays null, so the next build queries again.
                if (geometres.Count == 0)
                    return;

                geometryType = geometres[0].GetType().Name;

                var geometryTypeEnum = HandlerHelper.GetType(geometryType);

                var adminService = new AdminService();
                adminService.UpdateLayerGeometryType(layerConfig.Id, geometryTypeEnum);

                layerConfig.Type = geometryTypeEnum;
            }
            else
            {
                geometryType = layerConfig.Type.ToString();
            }

            layerConfig.GeometryType = HandlerHelper.GetEsriGeometryType(geometryType);


            // A default symbol is supplied only when no drawing JSON is stored. It is set on the
            // config, not persisted.
            if (string.IsNullOrEmpty(layerConfig.Drawing))
            {
                layerConfig.Drawing = _createDefaultDrawingInfo(layerConfig.GeometryType);
            }

            layerConfig.DrawingInfo = Json.Decode(layerConfig.Drawing);

            if (!string.IsNullOrEmpty(layerConfig.RelationshipsJson))
            {
                layerConfig.Relationships = Json.Decode(layerConfig.RelationshipsJson);
            }


            _generateExtentIfNull(layerConfig);
        }

        /// <summary>
        /// An all-zero extent counts as not yet computed. Every geometry of the layer is loaded,
        /// and the min/max over all their coordinates is taken. Example: coordinates (1,2) and
        /// (5,−3) give x 1..5 and y −3..2. A layer with no geometries keeps the zero extent.
        /// </summary>
        private static void _generateExtentIfNull(LayerConfig layerConfig)
        {
            if (layerConfig.Extent.xmin == 0
                && layerConfig.Extent.xmax == 0
                && layerConfig.Extent.ymin == 0
                && layerConfig.Extent.ymax == 0)
            {
                var helper = new DynamicSessionHelper();
                var _session = helper.Session(layerConfig);

                var geoms = (List<Object>)helper.CreateCustomCriteria(layerConfig, _session)
                    .SetProjection(Projections.ProjectionList()
                        .Add(Projections.Property(layerConfig.GeoField))).List();
                helper.Dispose();

                List<double> xs = new List<double>();
                List<double> ys = new List<double>();

                var coors = geoms.SelectMany(g => ((IGeometry)g).Coordinates).ToList();

                xs = coors.Select(c => c.X).ToList();
                ys = coors.Select(c => c.Y).ToList();

                if (xs.Count > 0)
                {
                    layerConfig.Extent.xmin = xs.Min(r => r);
                    layerConfig.Extent.xmax = xs.Max(r => r);
                }
                if (ys.Count > 0)
                {
                    layerConfig.Extent.ymin = ys.Min(r => r);
                    layerConfig.Extent.ymax = ys.Max(r => r);
                }
            }

        }
        /// <summary>
        /// The polygon and point types get their own simple renderers. Every other geometry type
        /// falls back to the line symbol.
        /// </summary>
        private static string _createDefaultDrawingInfo(string geometryType)
        {
            string drawing;
            if (geometryType == "esriGeometryPolygon")
            {
                drawing = "{\"labelingInfo\":null,\"renderer\":{\"type\":\"simple\",\"symbol\":{\"style\":\"esriSFSSolid\",\"color\":[76,129,205,191],\"outline\":{\"style\":\"esriSLSSolid\",\"color\":[0,0,0,255],\"width\":0.75,\"type\":\"esriSLS\"},\"type\":\"esriSFS\"}},\"transparency\":0}";
            }
            else if (geometryType == "esriGeometryPoint")
            {
                drawing = "{\"labelingInfo\":[],\"transparency\":0,\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[0,13,255,255],\"size\":7.5,\"yoffset\":0,\"xoffset\":0,\"angle\":0,\"outline\":{\"color\":[6,19,245,255],\"width\":2}}}}";
            }
            else
            {
                drawing = "{\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[203,94,25,255],\"width\":2}},\"transparency\":0}";
            }
            return drawing;
        }

        /// <summary>
        /// Closes every service's session factory and replaces _hostConfig with an empty one, so
        /// the next GetFullHostConfig rebuilds everything. It also closes and nulls the main
        /// session factory. The SRs cache is left as is, and no lock is taken.
        /// </summary>
        public static void ClearHostConfig()
        {
            if (_hostConfig != null)
            {
                foreach (var serviceConfig in _hostConfig.ServiceConfigs)
                {
                    serviceConfig.CloseSessionFactory();
                }
            }
            _hostConfig = new HostConfig();

            if (_sessionFactory != null)
            {
                _sessionFactory.Close();
            }
            _sessionFactory = null;
        }
    }
}
