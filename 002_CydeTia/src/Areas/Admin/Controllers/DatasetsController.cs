using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using App.Mapping;
using CydeTia.Adapters;
using CydeTia.Mapping;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using ConnectionAdmin;
using FileStorage;
using Licensing2;
using Licensing3;
using Localization;
using NMG.Core.Reader;
using PreferenceFactories;
using ServiceLayerManagement;
using SettingsAccess;
using TileRendering;

namespace Admin.Layers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal partial class CatalogManager
    {
        private TileCacheRenderer cacheInvalidator;
        private PreferencesFactory schemaBuilder;
        private ObjectMapper entityMapper;
        private Layer layerModel;
        private Service serviceModel;
        private LicenseGate serviceLinker;
        private ConnectionManager2 configStore;
        private IconController featureCollector;
        private SettingsStore columnWriter;

        /// <summary>
        /// Get a list of <see cref="DatabaseInfo"/> representing the databases in the database server.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <returns>List of databases found.</returns>
        internal List<DatabaseInfo> GetDatabases(ConnectionInfo connection)
        {
            var databaseInfos = new List<DatabaseInfo>();

            using (var conn = CydeTia.Core.ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connection)))
            {
                conn.Open();

                var dataSet = conn.GetSchema("Databases");

                //Ignore the default databases, and system databases.
                var defaultDatabases = new List<string> { "master", "tempdb", "model", "msdb" };

                foreach (System.Data.DataRow row in dataSet.Rows)
                {
                    var databaseInfo = new DatabaseInfo { Name = row.Field<string>("database_name") };

                    if (defaultDatabases.Contains(databaseInfo.Name))
                    {
                        continue;
                    }

                    databaseInfos.Add(databaseInfo);
                }
                
                conn.Close();
            }

            return databaseInfos;
        }

        internal List<TableInfo> GetTables(int serviceId)
        {
            var layerConfig = ServiceLayerHelpers.GetLayerConfigById(serviceId);
            
            var session = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId).SessionFactory().OpenSession();

          
            var results = session.CreateSQLQuery(@"select pk.table_catalog pktable_qualifier, pk.table_schema pktable_owner, pk.table_name pktable_name, pk.column_name pkcolumn_name,
                                        fk.table_catalog fktable_qualifier, fk.table_schema fktable_owner, fk.table_name fktable_name
                                        from information_schema.table_constraints fk inner join information_schema.constraint_column_usage pk
                                        on pk.constraint_schema = fk.constraint_schema and pk.constraint_name = fk.constraint_name
                                        where fk.constraint_type = 'FOREIGN KEY' and pk.table_name = :tableName")
                                 .SetParameter("tableName", layerConfig.TableName).List();
            session.Close();
            session.Dispose();

            var tableInfo = new List<TableInfo>();

            foreach (object[] result in results)
            {
                tableInfo.Add(new TableInfo { Name = result[6].ToString() });
            }

            return tableInfo;
        }


        /// <summary>
        /// Save the relationships for a layer
        /// </summary>
        /// <param name="layerId">The layer to save the relationships for</param>
        /// <param name="relationshipsXml">The relationships xml to save</param>
        internal void UpdateRelationships(int layerId, string relationshipsXml)
        {
            var layesHashtable = (Hashtable)FindRecord("Layer", layerId);
            //Set the new relationships
            layesHashtable["Relationships"] = relationshipsXml;

            //Persist the relationships xml to the database
            SessionHelper.CurrentSession().SaveOrUpdate("Layer", layesHashtable);
            SessionHelper.CurrentSession().Flush();

            ServiceLayerHelpers.UpdateLayer(ToLayer(layesHashtable));

            var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);

            dynamic Relationships = layerConfig.Relationships;
            var connectionInfo = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId).Connection;
            //Ignore if there are null as there are no relationships to save
            if (Relationships != null)
            {
                foreach (var relationship in Relationships)
                {
                    //The is the sql connection string used to open the connection to the database
                    var connectionString = ConnectionStringAdapter.BuildConnectionString(new ConnectionInfo
                    {
                        DatabaseName = connectionInfo.DatabaseName,
                        ServerName = connectionInfo.Name,
                        Password = connectionInfo.GetDecryptedPassword(),
                        UserName = connectionInfo.UserName
                    });

                    var metadataReader = new SqlServerMetadataReader(connectionString);

                    #region Source table metadata
                    //Load the metadata for the data set that is related to
                    var sourceTable = metadataReader.GetTables(StringResources.GetString2(18332))
                                                    .Single(table => table.TableSchemaName + '.' + table.TableName
                                                                     == relationship.DatasetResourceName);
                    metadataReader.GetTableDetails(sourceTable, StringResources.GetString2(18332));
                    #endregion

                    var mappingGenerator = new MappingGenerator(schemaBuilder.CreatePreferences(connectionString, sourceTable), sourceTable);

                    string mappingKey;
                    string mapping = mappingGenerator.Generate(layerConfig.ServiceId, out mappingKey,
                                                               includeRelationships: true,
                                                               joinPredicates: relationship.JoinPredicates,
                                                               isSource: false);

                    columnWriter.SetScopedSetting(mappingKey, mapping);
                }
            }
        }
    }
}
