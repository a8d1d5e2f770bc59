/*
 * Saves a layer's relationship text and then generates one mapping XML for each related table. The
 * record is updated and flushed, and the metadata cache is refreshed. The layer is then read back
 * from that cache to get its parsed relationships. For each relationship, the related table's
 * schema is read from the layer's SQL Server database, a mapping is generated from it, and the XML
 * is stored under the namespace the generator returns.
 */
using System;
using System.Data.Entity;
using System.Linq;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.ServerViewModels;
using GeoCache.Caches.Disk;
using NetTopologySuite.Geometries;
using NMG.Core.Domain;
using NMG.Core.Generator;
using NMG.Core.Reader;
using ProjNet.CoordinateSystems.Transformations;
using ProjNet.CoordinateSystems;

using System.Security.Cryptography;
using Newtonsoft.Json;
using CydeTia.Models.DataTypeViewModels;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace CydeTia.Services
{
    public partial class AdminService
    {
        public void SaveRelateTables(int layerId, string relatetionShips)
        {
            var layer = (Hashtable)FindActiveItemById("Layer", layerId);
            // Any previously stored relationship text is replaced outright.
            layer["relationships"] = relatetionShips;
            ContextPerRequest.GetCurrentSession().SaveOrUpdate("Layer", layer);
            // Flushing first writes the change before the metadata cache is updated and read back.
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(layer));

            var layerObj = MetaDataConfigHelper.FindLayerById(layerId, false);

            var relationships = layerObj.Relationships;
            var connection = MetaDataConfigHelper.FindServerConfig(layerObj.ServiceId, false).Connection;
            // A layer without relationships is saved but gets no mappings.
            if ((relationships != null))
            {
                foreach (var relationship in relationships)
                {
                    // Built from the layer's service connection using the unhashed password.
                    var connectionString = ConnectionStringAdapter.BuildConnectionString(new ConnectionInfo()
                    {
                        DatabaseName = connection.DatabaseName,
                        ServerName = connection.Name,
                        Password = connection.GetNotHashPassword(),
                        UserName = connection.UserName
                    });
                    var reader = new SqlServerMetadataReader(connectionString);
                    // Single throws unless exactly one dbo table has this name.
                    var tableInfo = reader.GetTables("dbo").Single(t => t.TableName == relationship.TableName);
                    // Loads column details into tableInfo before the generator uses it.
                    reader.GetTableDetails(tableInfo, "dbo");
                    var generator = new CustomSqlMappingGenerator(mappingGenerator.CreateApplicationPreferences(connectionString, tableInfo), tableInfo);
                    string ns;
                    string mappingXml = generator.WriteMappingToStringForRelations(layerObj.ServiceId, out ns, true, relationship.TableName, false);
                    settingService.SaveXml(ns, mappingXml);
                }
            }

        }
    }
}
