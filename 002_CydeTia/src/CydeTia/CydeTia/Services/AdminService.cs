/*
 * Manages the admin metadata for folders, services, layers and allowed origin domains. Rows are
 * NHibernate dynamic-entity Hashtables read and written through ContextPerRequest.Session. Most
 * changes follow one sequence: load the active row with FindActiveItemById, set its keys, Save,
 * Flush, then convert the row to a model and push it into the in-memory host config through
 * MetaDataConfigHelper. ImportService reads a remote MapServer or FeatureServer description over
 * HTTP, creates a Service row, then for each remote layer builds a table schema, generates a
 * mapping, inserts the Layer row, copies features in batches and computes the extent, reporting
 * progress to a hub connection. Deletes are soft: rows get State.Inactive, cascading from folder
 * to services to layers, and per-service tile folders are removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Helpers;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Helpers.MapTiles;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using static CydeTia.Models.Field;
using CydeTia.Models.ResponseModels;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Criterion;
using NMG.Core.Domain;
using NMG.Core.Reader;

namespace CydeTia.Services
{
    /// <summary>
    /// Holds only helper and service instances; all persistent state lives in the per-request
    /// session and in the MetaDataConfigHelper cache, which every write here keeps in step with the
    /// database.
    /// </summary>
    class AdminService
    {
        TileRenderer _tileRenderer = new TileRenderer();
        MappingGeneraterHelper _mappingGeneraterHelper = new MappingGeneraterHelper();
        HashtableAdapter _hashtableAdapter = new HashtableAdapter();
        /// <summary>
        /// Used for its type name, which ListLayers passes to CreateCriteria as the entity name.
        /// </summary>
        Layer layerColumnName = new Layer();
        Service serviceColumnName = new Service();
        LicenseService _licenseService = new LicenseService();
        ConnectionService _connectionService = new ConnectionService();
        RendererService _rendererService = new RendererService();
        SettingService _settingService = new SettingService();

        /// <summary>
        /// Connects with the given connection info, reads the "Databases" schema collection and
        /// returns every database name except the four built-in system databases.
        /// </summary>
        internal List<DatabaseInfo> ListDatabases(ConnectionInfo connectionInfo)
        {
            var result = new List<DatabaseInfo>();
            using (var connection = new SqlConnection(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();
                var listDatabaseSchema = connection.GetSchema("Databases");

                // Names removed from the result, so callers only see user databases.
                var defaultDatabases = new List<string>() { "master", "tempdb", "model", "msdb" };

                foreach (DataRow r in listDatabaseSchema.Rows)
                {
                    var databaseInfo = new DatabaseInfo() { Name = (r.Field<string>("database_name")) };
                    if (!defaultDatabases.Contains(databaseInfo.Name))
                    {
                        result.Add(databaseInfo);
                    }
                }
                connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Runs sp_fkeys with the layer's table as the primary-key table on that layer's server.
        /// Each result row describes one column of a foreign key that points at this table.
        /// </summary>
        internal List<TableInfo> GetRelatedTables(int layerId)
        {
            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var server = MetaDataConfigHelper.FindServerCongfig(layer.ServiceId);

            // The session factory belongs to the layer's server config, so the query runs against
            // the layer's own database and not the admin metadata database.
            var sessionFactory = server.SessionFactory();

            var session = sessionFactory.OpenSession();
            var relationships = session.CreateSQLQuery("exec sp_fkeys :tableName").SetString("tableName", layer.TableName).List();
            // List() has already pulled every row into memory, so closing the session before the
            // loop below is fine.
            session.Close();
            session.Dispose();
            var result = new List<TableInfo>();
            foreach (object[] row in relationships)
            {
                // Index 6 of an sp_fkeys row is the referencing (foreign-key) table name. A
                // composite key gives one row per column, so a table name can appear more than
                // once.
                result.Add(new TableInfo() { Name = row[6].ToString() });
            }
            return result;
        }


        /// <summary>
        /// Saves the relationships JSON on the layer row, refreshes the config, then generates and
        /// stores an XML mapping for each related table so it can be queried by name.
        /// </summary>
        internal void SaveRelateTables(int layerId, string relatetionShips)
        {
            // Throws CustomException when the layer is missing or inactive, before anything is
            // written.
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            hashtable["RelationshipsJson"] = relatetionShips;
            ContextPerRequest.Session.SaveOrUpdate("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            // The config is refreshed before the layer is looked up again below, and that later
            // lookup is where the relationships are read from.
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));

            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            // Read as dynamic; each element must expose a name that matches a table in schema dbo.
            dynamic relationships = layer.Relationships;
            var connection = MetaDataConfigHelper.FindServerCongfig(layer.ServiceId).Connection;

            if (relationships != null)
            {
                foreach (var relationship in relationships)
                {
                    // Rebuilt from the service's stored connection, using the unhashed password so
                    // SqlServerMetadataReader can log in.
                    var connectionString = ConnectionStringAdapter.BuildConnectionString(new ConnectionInfo
                    {
                        DatabaseName = connection.DatabaseName,
                        ServerName = connection.Name,
                        Password = connection.GetNotHashPassword(),
                        UserName = connection.UserName
                    });
                    var reader = new SqlServerMetadataReader(connectionString);
                    // The match ignores case. Single throws if no table, or more than one table,
                    // has that name.
                    var table = reader.GetTables("dbo").Single(t => t.Name.ToLower() == relationship.name.ToLower());
                    // Fills in the table's columns and keys, which the mapping generator needs.
                    reader.GetTableDetails(table, "dbo");
                    var sqlMappingGenerater = new CustomSqlMappingGenerator(
                        _mappingGeneraterHelper.CreateApplicationPreferences(connectionString, table), table);
                    string layerName;
                    // requiredGeometry is false, so related tables with no geometry column can
                    // still be mapped. The out layerName is the key the mapping is saved under.
                    string xmlMapping = sqlMappingGenerater.GenerateMapping(layer.ServiceId, out layerName, isGenerateFromTable: true, layerName: relationship.name, requiredGeometry: false);

                    _settingService.SaveXmlMapping(layerName, xmlMapping);
                }
            }
        }

        /// <summary>
        /// Validates the URL, reads the service JSON, inserts a Service row, then imports each
        /// remote layer. Per-layer CustomExceptions are collected and reported instead of stopping
        /// the import.
        /// </summary>
        internal void ImportService(int folderId, string serviceURL, int connectionId, string connectionHubId)
        {
            var currentHub = HubHelper.GetCurrentHub(connectionHubId);

            currentHub.updateProgressText("Insert service meta data.");

            // Accepts only absolute URIs whose last part is MapServer or FeatureServer, in any
            // case, e.g. ".../services/Roads/MapServer"; anything else throws before any row is
            // written.
            if (!Uri.IsWellFormedUriString(serviceURL, UriKind.Absolute))
            {
                throw new CustomException("Domain is not valid");
            }
            else if (!serviceURL.EndsWith("MapServer", StringComparison.InvariantCultureIgnoreCase)
                     && !serviceURL.EndsWith("FeatureServer", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new CustomException("Server URL is not valid");
            }
            var client = new HttpClient();

            // Appending "?f=json" asks the remote service for its JSON description. The call
            // blocks on .Result.
            var getContent = client.GetAsync(serviceURL + "?f=json");
            if (getContent.Result.StatusCode != HttpStatusCode.OK)
            {
                throw new CustomException("Service doesn't responding.");
            }
            // Json.Decode returns a dynamic object. A remote failure can still come back with
            // status 200 and an "error" member, which is checked next.
            var serviceMedaData = Json.Decode(getContent.Result.Content.ReadAsStringAsync().Result);
            if (serviceMedaData.error != null)
            {
                throw new CustomException("Service return error: " + serviceMedaData.error.message);
            }
            // True only when singleFusedMapCache is present and true; a missing property counts as
            // not cached.
            bool isCached = serviceMedaData.singleFusedMapCache != null && serviceMedaData.singleFusedMapCache;
            // The Service row exists before any layer is tried, so it stays even if every layer
            // fails.
            var insertedService = _insertService(folderId, serviceURL, connectionId, isCached);
            var ignoreLayerMessages = new List<string>();
            // Layers are imported one at a time in the order the remote service lists them.
            foreach (var layer in serviceMedaData.layers)
            {
                try
                {
                    string layerURl = serviceURL;
                    Service service = insertedService;
                    int layerId = (int)layer.id;
                    string layerName = layer.name;
                    _insertLayer(layerURl, service, layerId, layerName, connectionHubId);
                }
                catch (CustomException ex)
                {
                    ignoreLayerMessages.Add(string.Format("Ignore layer '{0}' because: {1}", layer.name, ex.Message));
                }
            }
            Singleton.GetHostConfig().ServiceConfigs.FirstOrDefault();

            currentHub.updateProgressText("Done");

            // With no skipped layers, a plain success message is sent; otherwise the skip reasons
            // are joined with <br/> for display in the client.
            if (ignoreLayerMessages.Count == 0)
            {
                currentHub.importServiceSuccessCallBack("Service was imported successfully.");
                return;
            }
            currentHub.importServiceSuccessCallBack("Complete with errors: <br/> " + String.Join("<br/>", ignoreLayerMessages));
        }

   


        /// <summary>
        /// Builds one imported layer in order: schema from the remote layer JSON, XML mapping,
        /// dynamic session, Layer row, drawing info, features, then extent. Each step relies on the
        /// row or mapping made by the step before it.
        /// </summary>
        private void _insertLayer(string serviceURL, Service service, int layerId, string layerName, string connectionHubId)
        {
            var currentHub = HubHelper.GetCurrentHub(connectionHubId);
            currentHub.updateProgressText(string.Format("Insert layer '{0}' meta data", layerName));
            // Remote layers are addressed as serviceURL/layerId, e.g. ".../MapServer/3".
            string layerURL = serviceURL + "/" + layerId;
            string drawing;
            var importTable = _getTable(layerName, layerURL + "?f=json", out drawing);

            // An empty connection string is passed because the schema comes from the remote
            // metadata, not from an existing database table.
            var mapping = new CustomSqlMappingGenerator(_mappingGeneraterHelper.CreateApplicationPreferences("", importTable), importTable);
            string generatedLayerName;
            var xlmMapping = mapping.GenerateMapping(service.Id, out generatedLayerName, true, false, true);
            // A session is built from the new mapping for the service before the Layer row is
            // inserted. The session is disposed at once and not used again here.
            var sessionHelper = new DynamicSessionHelper();
            sessionHelper.Session(xlmMapping, service.Id, true);
            sessionHelper.Dispose();
            // Throws CustomException when the service is no longer active; the returned row is not
            // otherwise used.
            var hashtableService = (Hashtable)this.FindActiveItemById("Service", service.Id);
            var createdLayer = InsertLayer(new Layer() { Name = generatedLayerName, XmlMapping = xlmMapping, ServiceId = service.Id });
            // Reloads the just-inserted layer row, which SaveDrawing needs along with the drawing
            // JSON.
            var hashtable = (Hashtable)FindActiveItemById("Layer", createdLayer.Id);
            _rendererService.SaveDrawing(drawing, hashtable, 0);
            _importFeatures(layerURL, createdLayer, connectionHubId);
            // createdLayer.Extent is all zeros, because InsertLayer stores (0,0),(0,0). That makes
            // UpdateLayerExtent compute the real bounds from the features just imported.
            UpdateLayerExtent(createdLayer.Id, createdLayer.Extent);
        }

        /// <summary>
        /// Fetches every object id first, then requests features in id-ordered batches of 500 and
        /// inserts each batch through FeatureService, advancing the hub's progress bar.
        /// </summary>
        private static void _importFeatures(string layerUrl, Layer myLayer, string connectionHubId)
        {
            var client = new HttpClient();
            var featureService = new FeatureService();

            string response = client.GetAsync(layerUrl + "/query?where=1=1&returnIdsOnly=true&f=json").Result.Content.ReadAsStringAsync().Result;
            // An empty response or a missing objectIds list means nothing is imported and no
            // progress is sent.
            if (string.IsNullOrEmpty(response)) { return; }

            var idsResponse = JsonConvert.DeserializeObject<QueryReturnIdsOnlyResponse>(response);
            if (idsResponse == null || idsResponse.objectIds == null) { return; }
            // Sorting makes each batch a contiguous id range, so its first and last ids bound that
            // batch's query.
            var allIds = idsResponse.objectIds.OrderBy(o => o).ToList();
            var step = 500;
            // Number of batches is the count divided by step, rounded up below. Example: 1234 ids
            // gives 1234/500 = 2, remainder 234, so 3 batches of 500, 500 and 234.
            var forResponse = allIds.Count / step;
            var currentHub = HubHelper.GetCurrentHub(connectionHubId);

            currentHub.updateProgressText(string.Format("Insert features for layer '{0}'", myLayer.Name));
            currentHub.updateProgressMax(allIds.Count);
            currentHub.updateProgressCurrentValue(0);
            if (allIds.Count % step != 0)
            {
                forResponse++;
            }
            for (var i = 0; i < forResponse; i++)
            {
                var takeIds = allIds.Skip(i * step).Take(step).ToArray();
                // Re-read on each batch to get the IdField name that goes into the where clause.
                var layerConfig = MetaDataConfigHelper.FindLayerById(myLayer.Id);
                // Queries by a closed range on the id field with all fields, rather than listing
                // ids. Because batches are contiguous sorted slices, the ranges do not overlap.
                var getFeatureResponse = client.GetAsync(layerUrl + string.Format("/query?where={0}>={1} and {2}<={3} &outFields=*&outSR=102100&f=json", layerConfig.IdField, takeIds[0], layerConfig.IdField, takeIds[takeIds.Length - 1])).Result.Content.ReadAsStringAsync().Result;
                var features = JsonConvert.DeserializeObject<QueryResponseObject>(getFeatureResponse).features;
                featureService.InsertFeaturesForHub(layerConfig, features, null);
                // Reports the size of this batch to the hub.
                currentHub.updateProgressValue(takeIds.Length);
            }
        }

        /// <summary>
        /// Converts a remote layer's JSON field list into a Table: an integer identity primary key,
        /// nullable attribute columns, and exactly one non-nullable geometry column placed last.
        /// The layer's drawingInfo is returned through the out parameter.
        /// </summary>
        private static Table _getTable(string layerName, string layerURL, out string drawing)
        {
            var client = new HttpClient();
            var layerGetMetadata = client.GetAsync(layerURL);
            string json = layerGetMetadata.Result.Content.ReadAsStringAsync().Result;
            dynamic layerMetaData = Json.Decode(json);
            var table = new Table();
            var columns = new List<Column>();
            if (layerMetaData.fields == null)
            {
                throw new CustomException("Layer doesn't have fields data");
            }
            foreach (var field in layerMetaData.fields)
            {
                // The remote object-id field becomes the identity primary key and is left out of
                // the ordinary columns.
                if (field.type == "esriFieldTypeOID")
                {
                    table.PrimaryKey = new PrimaryKey()
                    {
                        Columns =
                            new List<Column>()
                            {
                                new Column()
                                {

                                    Name = field.name,
                                    DataType = System.Data.SqlDbType.Int.ToString(),
                                    IsIdentity = true
                                }
                            }
                    };
                }
                else
                {
                    // Strips the "esriFieldType" prefix so the rest can be parsed as a FieldType
                    // name. Enum.Parse throws ArgumentException for a name FieldType does not
                    // define.
                    string pType = ((string)field.type).Replace("esriFieldType", "");

                    columns.Add(new Column()
                    {
                        Name = (string)field.name,
                        DataType = TypeMapping.FieldTypeMapper.FieldTypeToSqlTypeName((FieldType)Enum.Parse(typeof(FieldType), pType)),
                        IsNullable = true
                    });
                }
            }



            // Columns starts empty; attribute columns are added first and the geometry column
            // last.
            table.Columns = new List<Column>();
            // Used when no field had the OID type: the column named by objectIdField is taken out
            // of the attribute list and becomes the non-nullable identity key. Throws
            // CustomException if no column has that name.
            if (table.PrimaryKey == null)
            {
                var key = columns.FirstOrDefault(c => c.Name == (string)layerMetaData.objectIdField);

                if (key == null) { throw new CustomException("Can't found key column"); }
                columns.Remove(key);
                key.IsNullable = false;
                key.IsIdentity = true;
                table.PrimaryKey = new PrimaryKey() { Columns = new List<Column>() { key } };
            }
            ((List<Column>)table.Columns).AddRange(columns.Where(c => c.DataType != "geometry").ToList());

            // Only the first geometry column is kept. If the layer has none, a "Geom" geometry
            // column is created so the table still has a spatial column.
            var geoColumn = columns.FirstOrDefault(c => c.DataType == "geometry");
            if (geoColumn == null)
            {
                geoColumn = new Column() { Name = "Geom", DataType = "geometry" };
            }

            geoColumn.IsNullable = false;
            table.Columns.Add(geoColumn);


            table.Name = layerName;
            // drawingInfo is serialized back to JSON text for _insertLayer to store with the
            // layer.
            drawing = JsonConvert.SerializeObject(layerMetaData.drawingInfo);
            return table;
        }
        /// <summary>
        /// Takes the name and type from the URL, then inserts the Service through InsertService, so
        /// the license and duplicate-name checks apply.
        /// </summary>
        private Service _insertService(int folderId, string serviceURL, int connectionId, bool isCached)
        {
            string name;
            ServiceType serviceType;
            this._getServiceTypeAndName(serviceURL, out name, out serviceType);

            return InsertService(new Service()
            {
                Name = name,
                FolderId = folderId,
                ServiceType = serviceType,
                IsCached = isCached,
                ConnectionId = connectionId,
            });
        }

        /// <summary>
        /// Splits the URL on '/'. The last part gives the type and the part before it gives the
        /// name, e.g. ".../services/Roads/FeatureServer" gives "Roads" and FeatureServer.
        /// </summary>
        private void _getServiceTypeAndName(string serviceURL, out string serverName, out ServiceType serviceType)
        {
            var partUrl = serviceURL.Split('/');
            string typePart = partUrl[partUrl.Length - 1].ToLower();
            serverName = partUrl[partUrl.Length - 2];
            if (typePart == ("MapServer").ToLower())
            {
                serviceType = ServiceType.MapServer;
            }
            else if (typePart == ("FeatureServer").ToLower())
            {
                serviceType = ServiceType.FeatureServer;
            }
            else
            {
                throw new CustomException("Not support service type :" + typePart);
            }
        }
        /// <summary>
        /// Maps an existing dbo table as a new layer on the given service. If a CustomException
        /// occurs after the layer row exists, that row is soft-deleted before the exception is
        /// rethrown.
        /// </summary>
        internal LayerConfig AddLayerFromDatabase(ConnectionInfo connectionInfo, int serviceId, string layerName, bool isODataEnabled)
        {
            string connection = ConnectionStringAdapter.BuildConnectionString(connectionInfo);
            var reader = new SqlServerMetadataReader(connection);
            // The match is exact and case-sensitive; Single throws unless exactly one dbo table
            // has connectionInfo.TableName.
            var table = reader.GetTables("dbo").Single(t => t.Name == connectionInfo.TableName);
            reader.GetTableDetails(table, "dbo");

            var mapping = new CustomSqlMappingGenerator(_mappingGeneraterHelper.CreateApplicationPreferences(connection, table), table);
            string generatedLayerName;
            var xlmMapping = mapping.GenerateMapping(serviceId, out generatedLayerName, true, true, true, layerName);
            var createdLayer = new Layer { Name = generatedLayerName, XmlMapping = xlmMapping, IsODataEnabled = isODataEnabled };

            try
            {
                // Called only to throw CustomException when the service is missing or inactive,
                // before the layer is inserted.
                FindActiveItemById("Service", serviceId);
                createdLayer.ServiceId = serviceId;
                createdLayer = InsertLayer(createdLayer);
                // Runs after InsertLayer, because it needs the new layer's Id.
                MetaDataConfigHelper.CheckAndUpdateSpatialReference(createdLayer.Id);
            }
            catch (CustomException ex)
            {
                // Id stays 0 when InsertLayer failed before saving, so there is no row to
                // deactivate.
                if (createdLayer.Id != 0)
                {
                    DeleteMetadata(createdLayer.Id, MetadataType.Layer);
                }
                throw ex;
            }
            // Returns the config entry, which reflects the spatial-reference check above.
            return MetaDataConfigHelper.FindLayerById(createdLayer.Id);
        }

        /// <summary>
        /// Returns only active folder rows, each converted from its Hashtable.
        /// </summary>
        internal List<Folder> ListFolders()
        {
            var result = new List<Folder>();
            foreach (var item in ContextPerRequest.Session.CreateCriteria(typeof(Folder).Name).Add(Restrictions.Eq("State", (int)State.Active)).List<Hashtable>().ToList())
            {
                var folder = _hashtableAdapter.HashtableToObject<Folder>((Hashtable)item);
                result.Add(folder);
            }
            return result;
        }

        internal List<OriginDomain> ListOriginDomains()
        {
            var result = new List<OriginDomain>();
            foreach (var item in ContextPerRequest.Session.CreateCriteria(typeof(OriginDomain).Name).Add(Restrictions.Eq("State", (int)State.Active)).List<Hashtable>().ToList())
            {
                var originDomain = _hashtableAdapter.HashtableToObject<OriginDomain>((Hashtable)item);
                result.Add(originDomain);
            }
            return result;
        }

        /// <summary>
        /// Writes only the database row; the in-memory layer config is not touched here.
        /// </summary>
        internal void UpdateLayerTableName(int id, string tableName)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", id);
            hashtable["TableName"] = tableName;
            var tx = ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();

        }
        internal void UpdateLayerFilterExpresstion(int id, string filterExpression)
        {
            // Runs first, so an invalid expression throws before the row is changed.
            _validateFilterExpression(id, filterExpression);
            var hashtable = (Hashtable)FindActiveItemById("Layer", id);
            hashtable["FilterExpression"] = filterExpression;
            var tx = ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();

        }
        /// <summary>
        /// Checks a raw SQL filter by running it as a restriction in a one-row query against the
        /// layer's own table. Any HibernateException becomes CustomException. A null or empty
        /// filter is not checked, which lets the filter be cleared.
        /// </summary>
        private void _validateFilterExpression(int id, string filterExpression)
        {
            if (!string.IsNullOrEmpty(filterExpression))
            {
                var layerConfig = MetaDataConfigHelper.FindLayerById(id);
                ICriteria criteria = null;
                var dynamicSessionHelper = new DynamicSessionHelper();
                var session = dynamicSessionHelper.Session(layerConfig);
                criteria = session.CreateCriteria(layerConfig.Name);
                criteria.Add(Expression.Sql(filterExpression));
                try
                {
                    criteria.SetMaxResults(1);
                    criteria.List();
                }
                catch (HibernateException)
                {
                    throw new CustomException("Filter expression is not valid!");
                }
            }
        }
        /// <summary>
        /// Fills in a zero extent from the data, stores it, then refreshes both the layer config
        /// and its service config.
        /// </summary>
        internal void UpdateLayerExtent(int layerId, Envelope extent)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            _generateExtentIfNull(layerId, ref extent);
            // The extent is stored as a two-point MultiPoint: the first point is (xmin, ymin) and
            // the second is (xmax, ymax), the order _hashtableToLayer reads back.
            hashtable["Extent"] = new NetTopologySuite.Geometries.MultiPoint(new[] { new NetTopologySuite.Geometries.Point(extent.xmin, extent.ymin), new NetTopologySuite.Geometries.Point(extent.xmax, extent.ymax) });
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            var layer = _hashtableToLayer(hashtable);
            MetaDataConfigHelper.Update(layer);
            //update Bouding box in service config
            var hashtableService = (Hashtable)FindActiveItemById("Service", layer.ServiceId);
            var service = _hashtableAdapter.HashtableToObject<Service>(hashtableService);
            MetaDataConfigHelper.Update(service);
        }

        // The layer's time extent (its MinDate/MaxDate, Unix seconds) saved as the feature editor widens it.
        internal void UpdateTimeExtent(LayerConfig layerConfig)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerConfig.Id);
            hashtable["MinDate"] = layerConfig.MinDate;
            hashtable["MaxDate"] = layerConfig.MaxDate;
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));
        }

        /// <summary>
        /// An all-zero envelope counts as unset. In that case every geometry in the layer is loaded
        /// and the min and max of all their coordinates become the envelope. Example: points (2,5)
        /// and (7,1) give xmin 2, xmax 7, ymin 1, ymax 5.
        /// </summary>
        private void _generateExtentIfNull(int layerId, ref Envelope extent)
        {
            if (extent.xmin == 0 && extent.xmax == 0 && extent.ymin == 0 && extent.ymax == 0)
            {
                var sessionHelper = new DynamicSessionHelper();
                var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);
                var session = sessionHelper.Session(layerConfig);
                // Projects only the geometry column, so just the shapes are loaded and not full
                // rows.
                var layers = (List<object>)sessionHelper.CreateCustomCriteria(layerConfig, session).SetProjection(new[] { Projections.ProjectionList().Add(Projections.Property(layerConfig.GeoField)) }).List();
                sessionHelper.Dispose();

                var xItems = new List<double>();
                var yItems = new List<double>();
                var coordinates = layers.SelectMany(g => ((NetTopologySuite.Geometries.Geometry)g).Coordinates).ToList();
                xItems = coordinates.Select(c => c.X).ToList();
                yItems = coordinates.Select(c => c.Y).ToList();


                // With no features, the lists are empty and the extent stays all zeros.
                if (xItems.Count > 0)
                {
                    extent.xmin = xItems.Min(r => r);
                    extent.xmax = xItems.Max(r => r);
                }
                if (yItems.Count > 0)
                {
                    extent.ymin = yItems.Min(r => r);
                    extent.ymax = yItems.Max(r => r);
                }
            }
        }

        /// <summary>
        /// Loads active services, attaches each one's Connection, then lets the license service
        /// disable services beyond what is allowed.
        /// </summary>
        internal List<Service> ListServices()
        {
            var result = new List<Service>();
            foreach (var item in ContextPerRequest.Session.CreateCriteria(typeof(Service).Name).Add(Restrictions.Eq("State", (int)State.Active)).List<Hashtable>().ToList())
            {
                var service = _hashtableAdapter.HashtableToObject<Service>((Hashtable)item);
                result.Add(service);
            }
            var connections = _connectionService.ListConnections();

            foreach (var service in result)
            {
                // Single throws unless exactly one listed connection has the service's
                // ConnectionId.
                service.Connection = connections.Single(c => c.Id == service.ConnectionId);
            }
            _licenseService.DisableRestrictedServices(result);
            return result;
        }
        /// <summary>
        /// Returns the same list as ListLayers, typed as object.
        /// </summary>
        internal object Layers()
        {
            return ListLayers();
        }

        /// <summary>
        /// Loads active layers, then loads services (and their connections) only so the license
        /// service can decide which layers stay enabled.
        /// </summary>
        internal List<Layer> ListLayers()
        {
            var result = new List<Layer>();
            foreach (var item in ContextPerRequest.Session.CreateCriteria(layerColumnName.GetType().Name).Add(Restrictions.Eq("State", (int)State.Active)).List<Hashtable>().ToList())
            {
                var layer = _hashtableToLayer(item);

                result.Add(layer);
            }
            var services = ListServices();

            _licenseService.EnableLayersWithinLimit(result, services);
            return result;
        }

        /// <summary>
        /// Builds a Layer from a layer row. Shared base properties come from a MetaDataBase
        /// conversion copied in through InheritHelper; every other column is read by key. Direct
        /// casts such as VisibleRange, IsEditable, HasAttachments and IsSupportTime need non-null
        /// values, while the event flags go through _getBoolValue and treat null as false.
        /// </summary>
        public Layer _hashtableToLayer(Hashtable hashtableLayer)
        {
            var layer = new Layer();
            var tableLayer = _hashtableAdapter.HashtableToObject<MetaDataBase>(hashtableLayer);


            InheritHelper.CreateChildFromParent(layer, tableLayer);
            layer.ServiceId = (int)hashtableLayer["ServiceId"];
            layer.Drawing = (string)hashtableLayer["Drawing"];
            layer.RelationshipsJson = (string)hashtableLayer["RelationshipsJson"];
            layer.VisibleRange = (int)hashtableLayer["VisibleRange"];
            layer.IsEditable = (bool)hashtableLayer["IsEditable"];
            layer.IsODataEnabled = _getBoolValue(hashtableLayer, "IsODataEnabled");
            layer.SignalRIsAddEventEnabled = _getBoolValue(hashtableLayer, "SignalRIsAddEventEnabled");
            layer.SignalRIsUpdateEventEnabled = _getBoolValue(hashtableLayer, "SignalRIsUpdateEventEnabled");
            layer.SignalRIsDeleteEventEnabled = _getBoolValue(hashtableLayer, "SignalRIsDeleteEventEnabled");
            layer.PubNubIsAddEventEnabled = _getBoolValue(hashtableLayer, "PubNubIsAddEventEnabled");
            layer.PubNubIsUpdateEventEnabled = _getBoolValue(hashtableLayer, "PubNubIsUpdateEventEnabled");
            layer.PubNubIsDeleteEventEnabled = _getBoolValue(hashtableLayer, "PubNubIsDeleteEventEnabled");
            layer.AzureIsAddEventEnabled = _getBoolValue(hashtableLayer, "AzureIsAddEventEnabled");
            layer.AzureIsUpdateEventEnabled = _getBoolValue(hashtableLayer, "AzureIsUpdateEventEnabled");
            layer.AzureIsDeleteEventEnabled = _getBoolValue(hashtableLayer, "AzureIsDeleteEventEnabled");
            layer.HasAttachments = (bool)hashtableLayer["HasAttachments"];
            if (hashtableLayer["PopupType"] != null)
            {
                // Stored as an int and cast to the nullable enum; a null column leaves PopupType
                // unset.
                layer.PopupType = (Models.AdminViewModels.PopupType?)(int)(hashtableLayer["PopupType"]);
            }
            layer.IsSupportTime = (bool)hashtableLayer["IsSupportTime"];
            if (hashtableLayer["Type"] != null)
            {
                layer.Type = (Models.AdminViewModels.GeometryType?)(int)(hashtableLayer["Type"]);
            }
            // A null TimeFieldId becomes -1, the value used here when no time field has been
            // chosen.
            layer.TimeFieldId = hashtableLayer["TimeFieldId"] != null ? (int)hashtableLayer["TimeFieldId"] : -1;
            layer.TableName = (string)hashtableLayer["TableName"];
            layer.XmlMapping = (string)hashtableLayer["XmlMapping"];
            layer.FilterExpression = (string)hashtableLayer["FilterExpression"];
            if (hashtableLayer["MinScale"] != null)
            {
                layer.MinScale = (int)hashtableLayer["MinScale"];
            }
            if (hashtableLayer["MaxScale"] != null)
            {
                layer.MaxScale = (int)hashtableLayer["MaxScale"];
            }
            // Extent must be a MultiPoint with at least two coordinates: the first point is the
            // minimum corner and the second the maximum corner. InsertLayer always writes one.
            var extent = (NetTopologySuite.Geometries.MultiPoint)hashtableLayer["Extent"];
            layer.Extent = new Envelope()
            {
                xmin = extent.Coordinates[0].X,
                ymin = extent.Coordinates[0].Y,
                xmax = extent.Coordinates[1].X,
                ymax = extent.Coordinates[1].Y,
            };

            return layer;
        }

        /// <summary>
        /// Treats a missing or null column as false, so rows without these newer flag columns still
        /// load.
        /// </summary>
        private static bool _getBoolValue(Hashtable hashtableLayer, string columnName)
        {
            return hashtableLayer[columnName] != null && (bool)hashtableLayer[columnName];
        }

        /// <summary>
        /// Checks the name, saves a new row, copies the generated Id back onto the folder, and adds
        /// it to the config cache.
        /// </summary>
        internal Folder InsertFolder(Folder folder)
        {
            _validateExistFolderName(folder);
            var hashtable = _createHashtableMetaData(folder);
            ContextPerRequest.Session.Save(typeof(Folder).Name, hashtable);
            ContextPerRequest.Session.Flush();
            // The Id is filled into the Hashtable by Save and Flush.
            folder.Id = (int)hashtable["Id"];
            MetaDataConfigHelper.Insert(folder);
            return folder;
        }

        /// <summary>
        /// Compares names against the cached folders, ignoring case. The Id check lets an update
        /// keep its own name.
        /// </summary>
        private void _validateExistFolderName(Folder folder)
        {
            if (CydeTia.Models.Singleton.GetHostConfig().Folders.Any(f => f.Name.ToLower() == folder.Name.ToLower() && f.Id != folder.Id))
            {
                throw new CustomException(string.Format("Folder '{0}' is exist!", folder.Name));
            }
        }

        /// <summary>
        /// After saving, WebApiConfig.ChangeCors is rerun so the CORS setup can pick up the new
        /// origin. Origin domains are not held in MetaDataConfigHelper.
        /// </summary>
        internal OriginDomain InsertOriginDomain(OriginDomain originDomain)
        {
            var hashtable = _createHashtableMetaData(originDomain);
            ContextPerRequest.Session.Save("OriginDomain", hashtable);
            ContextPerRequest.Session.Flush();
            originDomain.Id = (int)hashtable["Id"];
            System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
            return originDomain;
        }
        /// <summary>
        /// Starts a new row with just Name and the State value that new rows begin with; callers
        /// add their own columns.
        /// </summary>
        private Hashtable _createHashtableMetaData(MetaDataBase metaDataBase)
        {
            var hashtable = new Hashtable();
            hashtable["Name"] = metaDataBase.Name;
            hashtable["State"] = 0;
            return hashtable;
        }


        internal void UpdateLayerGeometryType(int layerId, GeometryType geometryType)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            // Only the database row is updated here; the layer config is not refreshed.
            hashtable["Type"] = geometryType;
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
        }


        /// <summary>
        /// Checks the name against other folders, and throws if the folder is not active, before
        /// saving the new name and refreshing the config.
        /// </summary>
        internal Folder UpdateFolder(Folder folder)
        {
            _validateExistFolderName(folder);
            var hashtable = (Hashtable)FindActiveItemById("Folder", folder.Id);
            hashtable["Name"] = folder.Name;
            ContextPerRequest.Session.Save(typeof(Folder).Name, hashtable);
            ContextPerRequest.Session.Flush();
            folder = _hashtableAdapter.HashtableToObject<Folder>(hashtable);
            MetaDataConfigHelper.Update(folder);
            return folder;
        }


        /// <summary>
        /// Saves the per-layer event flags on the layer row. The publish and subscribe keys, event
        /// hub name and connection string are stored as settings shared by all layers.
        /// </summary>
        internal LayerEventSetting UpdateLayerEventSetting(LayerEventSetting layerSetting, PubNubSetting pubNubSetting, AzureSetting azureSetting)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerSetting.Id);
            hashtable["SignalRIsAddEventEnabled"] = layerSetting.SignalRIsAddEventEnabled;
            hashtable["SignalRIsUpdateEventEnabled"] = layerSetting.SignalRIsUpdateEventEnabled;
            hashtable["SignalRIsDeleteEventEnabled"] = layerSetting.SignalRIsDeleteEventEnabled;
            hashtable["PubNubIsAddEventEnabled"] = layerSetting.PubNubIsAddEventEnabled;
            hashtable["PubNubIsUpdateEventEnabled"] = layerSetting.PubNubIsUpdateEventEnabled;
            hashtable["PubNubIsDeleteEventEnabled"] = layerSetting.PubNubIsDeleteEventEnabled;
            hashtable["AzureIsAddEventEnabled"] = layerSetting.AzureIsAddEventEnabled;
            hashtable["AzureIsUpdateEventEnabled"] = layerSetting.AzureIsUpdateEventEnabled;
            hashtable["AzureIsDeleteEventEnabled"] = layerSetting.AzureIsDeleteEventEnabled;
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));


            // Null keys are stored as empty strings.
            if (pubNubSetting.PublishKey == null) { pubNubSetting.PublishKey = ""; }
            if (pubNubSetting.SubscribeKey == null) { pubNubSetting.SubscribeKey = ""; }
            _settingService.Set("PubnubPublishKey", pubNubSetting.PublishKey);
            _settingService.Set("PubnubSubscribeKey", pubNubSetting.SubscribeKey);
            if (azureSetting.ConnectionString == null) { azureSetting.ConnectionString = ""; }
            if (azureSetting.EventHubName == null) { azureSetting.EventHubName = ""; }
            _settingService.Set("AzureEventHubName", azureSetting.EventHubName);
            _settingService.Set("AzureConnectionString", azureSetting.ConnectionString);
            return layerSetting;
        }

        /// <summary>
        /// Normalizes the requested name with the mapping formatter's FormatSingular. If it differs
        /// from the stored name, the method checks that no dbo table already has that name, saves
        /// the new Name, TableName and regenerated XmlMapping, refreshes the config, then renames
        /// the physical table with sp_rename. The normalized name is returned.
        /// </summary>
        internal string _updateLayerName(int layerId, string layerName)
        {
            var mapping = new CustomSqlMappingGenerator(_mappingGeneraterHelper.CreateApplicationPreferences("", new Table()), new Table());
            layerName = mapping.Formatter.FormatSingular(layerName);

            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            var serviceId = (int)hashtable["ServiceId"];
            var tableName = (string)hashtable["TableName"];
            if ((string)hashtable["Name"] != layerName)
            {
                var sessionHelper = new DynamicSessionHelper();
                // A session on the service's own database, used both for the existence check and
                // for the rename.
                var session = sessionHelper.Session(serviceId, false);

                var checkExist = session.CreateSQLQuery("select * from INFORMATION_SCHEMA.TABLES where TABLE_NAME = :tableName AND TABLE_SCHEMA = 'dbo'").SetString("tableName", layerName).List();
                // Throws before any change if a dbo table already has the target name.
                if (checkExist.Count > 0)
                {
                    throw new CustomException(string.Format("Table name '{0}' is exist.", layerName));
                }
                hashtable["Name"] = layerName;
                hashtable["TableName"] = layerName;
                var newXMLMapping = _updateConfigFile(layerId, layerName);
                hashtable["XmlMapping"] = newXMLMapping;
                var tx = ContextPerRequest.Session.Save("Layer", hashtable);
                ContextPerRequest.Session.Flush();
                MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));
                // Runs after the metadata row is flushed, with the old table name read from the
                // row before it changed.
                var sqlQuery = session.CreateSQLQuery("EXEC sp_rename :oldName, :newName").SetString("oldName", tableName).SetString("newName", layerName).ExecuteUpdate();
                sessionHelper.Dispose();
            }
            return layerName;
        }

        /// <summary>
        /// Regenerates the layer's XML mapping under the new name, building the Table from the
        /// current layer config with Name and TableName set to that name.
        /// </summary>
        private string _updateConfigFile(int layerId, string layerName)
        {
            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            layer.TableName = layerName;
            layer.Name = layerName;
            var table = Publishing.ServiceMapper.BuildTable(layer);
            var sqlMappingGenerater = new CustomSqlMappingGenerator(_mappingGeneraterHelper.CreateApplicationPreferences("", table), table);
            string layerPath;
            string xmlMapping = sqlMappingGenerater.GenerateMapping(layer.ServiceId, out layerPath, true, true);
            return xmlMapping;
        }

        /// <summary>
        /// Saves the new name, then reruns WebApiConfig.ChangeCors so CORS reflects the change.
        /// </summary>
        internal OriginDomain UpdateOriginDomain(OriginDomain originDomain)
        {
            var hashtable = (Hashtable)FindActiveItemById("OriginDomain", originDomain.Id);
            hashtable["Name"] = originDomain.Name;

            ContextPerRequest.Session.Save("OriginDomain", hashtable);
            ContextPerRequest.Session.Flush();
            System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
            return originDomain;
        }

        /// <summary>
        /// Returns the first row of the named entity whose Id matches and whose State is Active, as
        /// a Hashtable typed as object. Throws CustomException when there is none. Many callers use
        /// it only as an existence check.
        /// </summary>
        internal object FindActiveItemById(string tableName, int id)
        {
            var obj = ContextPerRequest.Session.CreateCriteria(tableName).Add(Restrictions.Eq("Id", id)).Add(Restrictions.Eq("State", (int)Models.AdminViewModels.State.Active)).List();
            if (obj.Count == 0) { throw new CustomException(string.Format("Not found id = {0} in table {1}", id, tableName)); }
            return obj[0];
        }

        /// <summary>
        /// Runs the license checks and the duplicate-name check, confirms the folder is active,
        /// saves the row, reloads it as a Service with its Connection attached, and adds it to the
        /// config cache.
        /// </summary>
        internal Service InsertService(Service service)
        {
            _licenseService.ValidateService(service);
            _licenseService.ValidateServiceConnection(service);
            _validateExistService(service);
            var hashtable = _createHashtableMetaData(service);
            hashtable["ServiceType"] = service.ServiceType;
            // Throws CustomException when the folder is missing or inactive, before anything is
            // saved.
            FindActiveItemById("Folder", service.FolderId);
            hashtable["FolderId"] = service.FolderId;
            hashtable["IsCached"] = service.IsCached;
            hashtable["IsWMSEnabled"] = service.IsWMSEnabled;
            hashtable["IsAllowAnonymous"] = service.IsAllowAnonymous;
            hashtable["ConnectionId"] = service.ConnectionId;
            hashtable["MaxRecordCount"] = service.MaxRecordCount;
            hashtable["MinScale"] = service.MinScale;
            hashtable["MaxScale"] = service.MaxScale;
            ContextPerRequest.Session.Save("Service", hashtable);
            ContextPerRequest.Session.Flush();
            service.Id = (int)hashtable["Id"];
            // Rebuilt from the saved row, so the returned service carries exactly the stored
            // values and Id.
            service = _hashtableAdapter.HashtableToObject<Service>(hashtable);
            // The connection must be active, or CustomException is thrown after the service row
            // has already been flushed.
            var hashtableConnection = (Hashtable)FindActiveItemById("Connection", service.ConnectionId);
            service.Connection = _hashtableAdapter.HashtableToObject<Connection>(hashtableConnection);
            MetaDataConfigHelper.Insert(service);
            return service;
        }

        /// <summary>
        /// A name must be unique within its folder, ignoring case; the same name can exist in
        /// different folders. The Id check lets an update keep its own name.
        /// </summary>
        private void _validateExistService(Service service)
        {
            if (CydeTia.Models.Singleton.GetHostConfig().ServiceConfigs.Any(s => s.Name.ToLower() == service.Name.ToLower()
                && s.FolderId == service.FolderId && s.Id != service.Id))
            {
                throw new CustomException(string.Format("Service '{0}' is exist in this folder", service.Name));
            }
        }

        internal void UpdateLayerTimeFieldId(int layerId, int timeFieldId)
        {
            // The field must belong to the layer config and be of type Date, or CustomException is
            // thrown before anything is written.
            var field = (Field)MetaDataConfigHelper.FindLayerById(layerId).Fields.FirstOrDefault(f => f.Id == timeFieldId);
            if (field == null) { throw new CustomException(string.Format("Can't find field {0} in layer {1}", timeFieldId, layerId)); }
            if (field.Type != FieldType.Date) { throw new CustomException("Selected field is not a date field"); }
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            hashtable["TimeFieldId"] = timeFieldId;
            ContextPerRequest.Session.SaveOrUpdate("Layer", hashtable);
            ContextPerRequest.Session.Flush();

            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));
        }


        /// <summary>
        /// Checks that the service is enabled under the license, re-runs the license and name
        /// checks, then overwrites the editable columns. FolderId and ConnectionId are left as
        /// stored.
        /// </summary>
        internal Service UpdateService(Service service)
        {
            _licenseService.ValidateServiceEnabled(service.Id);
            _licenseService.ValidateService(service);
            _validateExistService(service);
            var hashtable = (Hashtable)FindActiveItemById("Service", service.Id);
            hashtable["Name"] = service.Name;
            hashtable["ServiceType"] = service.ServiceType;
            hashtable["IsCached"] = service.IsCached;
            hashtable["IsWMSEnabled"] = service.IsWMSEnabled;
            hashtable["MinScale"] = service.MinScale;
            hashtable["MaxScale"] = service.MaxScale;
            hashtable["MaxRecordCount"] = service.MaxRecordCount;
            hashtable["IsAllowAnonymous"] = service.IsAllowAnonymous;

            ContextPerRequest.Session.Save(typeof(Service).Name, hashtable);
            ContextPerRequest.Session.Flush();
            service = _hashtableAdapter.HashtableToObject<Service>(hashtable);
            MetaDataConfigHelper.Update(service);
            return service;
        }

        /// <summary>
        /// Soft-deletes a row by type. A folder cascades to its services and their layers, a
        /// service cascades to its layers, and a layer removes its service's tile folder. The
        /// config entry is then removed, and origin domain changes also refresh CORS.
        /// </summary>
        internal void DeleteMetadata(int id, MetadataType type)
        {
            string tableName = "";
            switch (type)
            {
                case MetadataType.Folder:
                    tableName = "Folder";
                    break;
                case MetadataType.OriginDomain:
                    tableName = "OriginDomain";
                    break;
                case MetadataType.Service:
                    tableName = "Service";
                    break;
                // Layer and any other MetadataType value use the Layer table.
                default:
                    tableName = "Layer";
                    break;

            }
            // Looks up by Id without a State filter, so an already-inactive row can be processed
            // again. If no row exists, indexing the empty list throws.
            var getHashtable = (Hashtable)ContextPerRequest.Session.CreateCriteria(tableName).Add(Restrictions.Eq("Id", id)).List()[0];
            if (type == MetadataType.Folder)
            {
                // The folder row's Service collection holds child service rows, and each is marked
                // inactive along with its layers.
                foreach (Hashtable item in (NHibernate.Collection.Generic.PersistentGenericBag<object>)getHashtable["Service"])
                {
                    item["State"] = State.Inactive;
                    ContextPerRequest.Session.Save("Service", item);
                    _inactiveAllRelateLayer(item);
                }
            }
            else if (type == MetadataType.Service)
            {
                _inactiveAllRelateLayer(getHashtable);
            }
            else if (type != MetadataType.OriginDomain)
            {
                _deleteLayer(getHashtable);
            }
            // The row itself is marked inactive last and flushed together with the cascaded
            // changes.
            getHashtable["State"] = State.Inactive;
            ContextPerRequest.Session.Save(tableName, getHashtable);
            ContextPerRequest.Session.Flush();
            _removeMetadataConfig(id, type);
            if (type == MetadataType.OriginDomain)
            {
                System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
            }

        }

        /// <summary>
        /// Keeps the config cache in step with DeleteMetadata; origin domains have no config entry
        /// to remove.
        /// </summary>
        private static void _removeMetadataConfig(int id, MetadataType type)
        {
            switch (type)
            {
                case MetadataType.Folder:
                    MetaDataConfigHelper.RemoveFolder(id);
                    break;
                case MetadataType.Service:
                    MetaDataConfigHelper.RemoveService(id);
                    break;
                case MetadataType.OriginDomain:
                    break;
                default:
                    MetaDataConfigHelper.RemoveLayer(id);
                    break;

            }
        }

        internal void ClearTileCache(int serviceId)
        {
            // Tile folders are named "S" plus the service id, e.g. service 12 uses "S12".
            string folderName = "S" + serviceId;
            _tileRenderer.DeleteTileDirectory(folderName);
        }

        /// <summary>
        /// Tiles are kept per service, so removing one layer clears its whole service's tile
        /// folder.
        /// </summary>
        private void _deleteLayer(Hashtable hashtableLayer)
        {
            _tileRenderer.DeleteTileDirectory("S" + hashtableLayer["ServiceId"]);
        }

        /// <summary>
        /// fieldName is used directly as the Hashtable key, so it must be a boolean column of the
        /// Layer entity.
        /// </summary>
        internal void UpdateLayerBoolField(string fieldName, int layerId, bool boolValue)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", layerId);
            hashtable[fieldName] = boolValue;
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));
        }

        /// <summary>
        /// Marks every layer in the service row's Layer collection inactive and clears that
        /// service's tile folder, once for each layer.
        /// </summary>
        private void _inactiveAllRelateLayer(Hashtable service)
        {
            foreach (Hashtable item in (NHibernate.Collection.Generic.PersistentGenericBag<object>)service["Layer"])
            {
                item["State"] = State.Inactive;
                ContextPerRequest.Session.Save("Layer", item);

                _deleteLayer(item);
            }

        }

        /// <summary>
        /// Checks the license, writes a layer row with defaults, reads it back, registers it in the
        /// config cache, and clears the service's tile cache so earlier tiles are not served
        /// without the new layer.
        /// </summary>
        internal Layer InsertLayer(Layer layer)
        {
            _licenseService.ValidateLayer(layer);

            var hashtable = _createHashtableMetaData(layer);

            // New layers are always created editable, whatever the caller passed.
            layer.IsEditable = true;

            FindActiveItemById("Service", layer.ServiceId);
            hashtable["ServiceId"] = layer.ServiceId;
            hashtable["VisibleRange"] = 0;
            hashtable["IsEditable"] = layer.IsEditable;
            hashtable["HasAttachments"] = false;
            hashtable["IsSupportTime"] = false;
            hashtable["SignalRIsAddEventEnabled"] = false;
            hashtable["SignalRIsUpdateEventEnabled"] = false;
            hashtable["SignalRIsDeleteEventEnabled"] = false;
            hashtable["IsODataEnabled"] = layer.IsODataEnabled;
            hashtable["XmlMapping"] = layer.XmlMapping;
            var point = new NetTopologySuite.Geometries.Point(0, 0);
            // A placeholder extent of (0,0),(0,0). _hashtableToLayer needs two points, and
            // _generateExtentIfNull treats all zeros as unset.
            hashtable["Extent"] = new NetTopologySuite.Geometries.MultiPoint(new[] { point, point });
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            layer.Id = (int)hashtable["Id"];
            layer = _hashtableToLayer(hashtable);
            MetaDataConfigHelper.Insert(this, layer);
            ClearTileCache(layer.ServiceId);
            return layer;
        }

        /// <summary>
        /// Saves the scale limits and OData flag, plus attachments and editability for feature
        /// layers only, then applies any rename and refreshes the config.
        /// </summary>
        internal LayerSetting UpdateLayerSetting(LayerSetting layerSetting)
        {

            var hashtable = (Hashtable)FindActiveItemById("Layer", layerSetting.Id);

            hashtable["MinScale"] = layerSetting.MinScale;
            hashtable["MaxScale"] = layerSetting.MaxScale;
            hashtable["IsODataEnabled"] = layerSetting.IsODataEnabled;
            if (layerSetting.IsFeatureLayer)
            {
                hashtable["HasAttachments"] = layerSetting.HasAttachments;
                hashtable["IsEditable"] = layerSetting.IsEditable;
            }
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            // Runs after the settings are flushed; it changes the row only when the normalized
            // name differs.
            _updateLayerName(layerSetting.Id, layerSetting.Name);
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));

            return layerSetting;
        }

        /// <summary>
        /// Lists the tables in the connected database, leaving out the internal metadata and
        /// identity tables and any table already used by an active layer. Names are compared in
        /// lower case, so only tables free to become new layers are returned.
        /// </summary>
        internal List<TableInfo> ListTables(ConnectionInfo connectionInfo)
        {
            var result = new List<TableInfo>();
            using (var connection = new SqlConnection(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();
                var listDatabaseSchema = connection.GetSchema("Tables");
                foreach (DataRow r in listDatabaseSchema.Rows)
                {
                    var databaseInfo = new TableInfo() { Name = (r.Field<string>("table_name")) };
                    result.Add(databaseInfo);
                }
                connection.Close();
            }

            var needRemoveTables = new List<string>() { "__layer", "__folder", "__service","__origindomain", "hibernate_unique_key", "__field", "__attachment", "__connection", "__setting", "__sr", "__migrationhistory", "aspnetroles", "aspnetuserclaims", "aspnetuserlogins", "aspnetuserroles", "aspnetusers" };
            var usedTableNames = ListLayers().Select(l => l.TableName.ToLower()).ToList();
            needRemoveTables.AddRange(usedTableNames);

            result = result.Where(t => !needRemoveTables.Contains(t.Name.ToLower())).ToList();

            return result;
        }



        internal Popup GetPopup(int id)
        {

            // Throws CustomException when the layer is missing or inactive; a null PopupType
            // column leaves the result's type unset.
            var hashtable = (Hashtable)FindActiveItemById("Layer", id);
            var result = new Popup();
            if (hashtable["PopupType"] != null)
            {
                result.PopupType = (Models.AdminViewModels.PopupType?)(int)(hashtable["PopupType"]);
            }
            result.PopupContent = (string)hashtable["PopupContent"];
            return result;
        }

        /// <summary>
        /// Builds a default popup as an HTML table. The first row shows the id field; then each
        /// layer field gets one row with its alias and its bracketed name as a placeholder. Rows at
        /// even positions are shaded, so fields A, B and C shade A and C.
        /// </summary>
        internal string _generateDefaultHtml(int layerId)
        {
            string header = "<table border='1' cellpadding='1' cellspacing='1' style='width:100%;'><tbody>";
            string footer = "</tbody></table>";
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);
            string body = string.Format(@"<tr>
			    <td>{0}</td>
			    <td>[{1}]</td>
		    </tr>", layerConfig.IdField, layerConfig.IdField);
            foreach (var item in layerConfig.Fields.Select((Field, I) => new { Field = Field, I = I }).ToList())
            {
                string style = item.I % 2 == 0 ? " style='background-color: #d2dae1;'" : "";
                body += string.Format(@"<tr{0}>
			        <td>{1}</td>
			        <td>[{2}]</td>
		        </tr>", style, item.Field.Alia, item.Field.Name);
            }

            return string.Format("{0}{1}{2}", header, body, footer);
        }

        /// <summary>
        /// PopupType is overwritten only when supplied, while PopupContent is always replaced, so a
        /// null content clears it.
        /// </summary>
        internal Popup UpdatePopup(Popup popup)
        {
            var hashtable = (Hashtable)FindActiveItemById("Layer", popup.Id);
            if (popup.PopupType != null)
            {
                hashtable["PopupType"] = (int)(popup.PopupType);
            }
            hashtable["PopupContent"] = popup.PopupContent;
            ContextPerRequest.Session.Save("Layer", hashtable);
            ContextPerRequest.Session.Flush();
            MetaDataConfigHelper.Update(_hashtableToLayer(hashtable));
            return popup;
        }

        /// <summary>
        /// Offers three starting contents in order: empty, a link template with an [FID]
        /// placeholder, and the default HTML table for the layer.
        /// </summary>
        internal List<string> DefaultPopupContents(int layerId)
        {
            var result = new List<string>();
            result.Add("");
            result.Add("http://myurl.com/[FID]");
            result.Add(_generateDefaultHtml(layerId));

            return result;


        }
    }
}
