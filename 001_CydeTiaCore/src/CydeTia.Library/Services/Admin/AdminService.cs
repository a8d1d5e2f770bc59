/*
 * Registers services and layers and reads admin lists through the per-request NHibernate session.
 * LoadTableFromServiceUrl downloads a layer's JSON metadata and builds a Table with a primary key
 * and a shape column. ParseServiceUrl splits a URL into a name and a service type, which
 * CreateService uses to insert a Service. AddLayerFromDatabase reads an existing SQL Server
 * table's schema, generates an XML mapping and creates a Layer under an existing service, deleting
 * that layer again if a later step throws CustomException. The remaining methods list folders and
 * origin domains whose category id is 0 and update a category's order number.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Constants;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Helpers;
using NMG.Core.Domain;
using NMG.Core.Reader;
using Newtonsoft.Json;
using System.Net.Http;
using CydeTia.Models.Field;
using static CydeTia.Library.Globals.SchemaGlobal;
using NMG.Core.Generator;
using FieldMapping;

namespace CydeTia.Services
{
    public partial class AdminService
    {
        /// <summary>
        /// The HTTP call blocks on Result. The out name is the layer name serialized as JSON, so a
        /// string value keeps its quotes: Roads comes back as "Roads" with quote marks.
        /// </summary>
        private static Table LoadTableFromServiceUrl(string schemaName, string url, out string name)
        {
            var dynamicLayerMetaData = new LayerMetaDataMatcher();
            var client = new HttpClient();
            var content = client.GetAsync(url).Result.Content.ReadAsStringAsync().Result;

            dynamicLayerMetaData.layerMetaData = Json.Decode(content);

            var table = new Table();
            var layerMetaDataFields = new List<Column>();
            // A response without a fields array, such as an error payload, stops here before any
            // column is built.
            if (dynamicLayerMetaData.layerMetaData.fields == null)
            {
                throw new CustomException("Does not exist.");
            }
            foreach (var field in dynamicLayerMetaData.layerMetaData.fields)
            {
                // An esriFieldTypeOID field becomes an Int identity key and is kept out of the
                // ordinary column list.
                if (field.type == "esriFieldTypeOID")
                {
                    table.PrimaryKey = new PrimaryKey { Columns = new List<Column> { new Column { Name = field.name, DataType = SqlDbType.Int.ToString(), IsIdentity = true } } };
                }
                else
                {
                    // Spaces are removed before Enum.Parse, which throws if the result is not a
                    // FieldType member.
                    string fieldType = ((string)field.type).Replace(" ", string.Empty);
                    Column layerMetaDataField = new Column
                    {
                        Name = field.name,
                        DataType = FieldTypeMapper.GpEsriFieldTypeToStandardSqlType((FieldType)Enum.Parse(typeof(FieldType), fieldType)),
                        IsNullable = true
                    };

                    layerMetaDataFields.Add(layerMetaDataField);
                }
            }
            table.Columns = new List<Column>();
            // With no OID field, the first column accepted by MatchesColumnName becomes a non-null
            // identity key. Removing it from the list first keeps it out of Columns below.
            if (table.PrimaryKey == null)
            {
                Column primaryKeyField = layerMetaDataFields.FirstOrDefault(dynamicLayerMetaData.MatchesColumnName);
                if (primaryKeyField == null)
                {
                    throw new CustomException("No primary key field found.");
                }
                layerMetaDataFields.Remove(primaryKeyField);
                primaryKeyField.IsNullable = false;
                primaryKeyField.IsIdentity = true;
                table.PrimaryKey = new PrimaryKey { Columns = new List<Column> { primaryKeyField } };
            }
            ((List<Column>)table.Columns).AddRange(layerMetaDataFields.Where(DelegateCache.Instance.ColumnTypeDiffersCheck).ToList());

            // The shape column is searched in the same list. If none is found, a Geography column
            // named Shape is added. Either way it is made non-nullable.
            Column shapeField = layerMetaDataFields.FirstOrDefault(DelegateCache.Instance.ColumnTypeMatchesCheck);
            if (shapeField == null)
            {
                shapeField = new Column() { Name = "Shape", DataType = "Geography" };
            }
            shapeField.IsNullable = false;
            table.Columns.Add(shapeField);
            table.Name = schemaName;

            name = JsonConvert.SerializeObject(dynamicLayerMetaData.layerMetaData.name);
            return table;
        }

        /// <summary>
        /// The name and type come from the URL, and MaxRecordCount is always set to 1000.
        /// </summary>
        private Service CreateService(int folderId, string url, int connectionId, bool useCaching, int spatialReference)
        {
            string validatedName;
            ServiceType serviceType;
            ParseServiceUrl(url, out validatedName, out serviceType);
            return InsertService(new Service()
            {
                Name = validatedName,
                FolderId = folderId,
                ServiceType = serviceType,
                IsCached = useCaching,
                ConnectionId = connectionId,
                MaxRecordCount = 1000,
                SpatialReference = spatialReference
            });
        }

        /// <summary>
        /// For a URL ending in "/Roads/MapServer", the name is Roads and the type is MapServer. The
        /// type is compared without regard to case. A trailing slash leaves an empty last segment
        /// and throws CustomException. A URL with no slash throws IndexOutOfRangeException when the
        /// name is read.
        /// </summary>
        private void ParseServiceUrl(string serviceName, out string validatedName, out ServiceType serviceType)
        {
            string[] partsOfUrl = serviceName.Split('/');
            string serviceTypeString = partsOfUrl[partsOfUrl.Length - 1].ToLower();

            validatedName = partsOfUrl[partsOfUrl.Length - 2];

            if (serviceTypeString == SchemaGlobal.MAPSERVER_LAYER_TYPE_NAME.ToLower())
            {
                serviceType = ServiceType.MapServer;
                return;
            }

            if (serviceTypeString == SchemaGlobal.FEATURESERVER_LAYER_TYPE_NAME.ToLower())
            {
                serviceType = ServiceType.FeatureServer;
                return;
            }

            throw new CustomException("No service type or improper type in url, received: " + serviceTypeString);
        }

        public LayerConfig AddLayerFromDatabase(ConnectionInfo connectionInfo, int serviceId, string layerName, bool isODataEnabled)
        {
            var connectionTableFilter = new ConnectionTableFilter();
            connectionTableFilter.connectionInfo = connectionInfo;
            string connectionString = ConnectionStringAdapter.BuildConnectionString(connectionTableFilter.connectionInfo);

            var reader = new SqlServerMetadataReader(connectionString);
            // Single throws unless exactly one table matches the filter's name.
            Table table = reader.GetTables(SchemaGlobal.OPERATION_NAME_SQL).Single(connectionTableFilter.MatchesTableName);
            reader.GetTableDetails(table, SchemaGlobal.OPERATION_NAME_SQL);

            ApplicationPreferences preferences = mappingGenerator.CreateApplicationPreferences(connectionString, table);
            var generator = new CustomSqlMappingGenerator(preferences, table);
            string layerNameFromConfig;
            // The generator returns the XML mapping and reports the layer name through the out
            // parameter.
            string xml = generator.GenerateMapping(serviceId, out layerNameFromConfig, true, true, true, layerName, true);

            // The service config is read before the try block because its SpatialReference is
            // needed to reproject the new layer.
            var serviceConfig = MetaDataConfigHelper.FindServerConfig(serviceId, true);

            var newLayer = new Layer
            {
                Name = layerNameFromConfig,
                XmlMapping = xml,
                IsODataEnabled = isODataEnabled
            };

            try
            {
                // must have service parent in DB to create a layer
                FindActiveItemById(SchemaGlobal.SERVICE_TABLE_NAME, serviceId);
                newLayer.ServiceId = serviceId;
                newLayer = CreateLayer(newLayer);

                // stub out Layer Configs since they depend on SRID 
                MetaDataConfigHelper.ReprojectLayerData(newLayer.Id, serviceConfig.SpatialReference);
                MetaDataConfigHelper.FindLayerById(newLayer.Id, false).Extent = new Envelope();
                MetaDataConfigHelper.UpdateLayer(newLayer);
            }
            catch (CustomException)
            {
                // An Id of 0 means CreateLayer never produced a layer, so there is nothing to
                // delete. Exceptions other than CustomException skip this cleanup.
                if (newLayer.Id != 0)
                {
                    DeleteMetadata(newLayer.Id, MetadataType.Layer, false);
                }
                throw;
            }

            // The layer config held by the helper is returned, not the local Layer object.
            return MetaDataConfigHelper.FindLayerById(newLayer.Id, false);
        }

        public List<Folder> ListFolders()
        {
            List<Folder> folders = new List<Folder>();

            ICriteria query = ContextPerRequest.GetCurrentSession().CreateCriteria(typeof(Folder).Name).Add(
                Restrictions.Eq(SchemaGlobal.CATEGORY_ID_NAME, 0));
            // The query blocks on Result. Each row comes back as a Hashtable and is converted to a
            // Folder.
            foreach (Hashtable hashtable in query.ListAsync<Hashtable>().Result)
            {
                Folder folder = hashtableAdapter.HashtableToObject<Folder>(hashtable);
                folders.Add(folder);
            }

            return folders;
        }

        public List<OriginDomain> ListOriginDomains()
        {
            return ContextPerRequest.GetCurrentSession().CreateCriteria(typeof(OriginDomain).Name).Add(
                Restrictions.Eq(SchemaGlobal.CATEGORY_ID_NAME, 0)).List<Hashtable>().ToList()
                .Select(x => hashtableAdapter.HashtableToObject<OriginDomain>(x)).ToList();
        }

        /// <summary>
        /// The category is loaded as a Hashtable, its OrderNumber is overwritten, and it is saved
        /// and flushed at once so the change reaches the database in this call.
        /// </summary>
        internal void SetActiveItemValue(int categoryId, string orderNumber)
        {
            var old = (Hashtable)FindActiveItemById(SchemaGlobal.CATEGORY_TABLE_NAME, categoryId);

            old["OrderNumber"] = orderNumber;

            ContextPerRequest.GetCurrentSession().Save(SchemaGlobal.CATEGORY_TABLE_NAME, old);
            ContextPerRequest.GetCurrentSession().Flush();
        }
    }
}
