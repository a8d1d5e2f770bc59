/*
 * Administrative changes to metadata records for layers, services, folders and origin domains are
 * applied here. Each write loads the record as an NHibernate dynamic-map Hashtable, sets fields,
 * saves and flushes through the per-request session. It then mirrors the result into
 * MetaDataConfigHelper's in-memory configuration. Deletes are soft: records get State.Inactive,
 * while the physical layer table is renamed or dropped on the service's own database through a
 * separately opened session. Tile caches are cleared per service, and origin-domain changes re-run
 * the Web API CORS configuration.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Core;
using CydeTia.Helpers;
using CydeTia.Helpers.MapTiles;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
#pragma warning disable CS0618

namespace CydeTia.Services
{

    public partial class AdminService
    {

        #region Admin Methods
        /// <summary>
        /// Update tablename by given layer id and tableName
        /// </summary>
        /// <param name="id">identity of record to update</param>
        /// <param name="tableName">new tablename</param>
        internal string RenameLayerTable(int id, string tableName)
        {
            // The requested name is first run through the mapping generator's formatter, so the
            // duplicate check, the metadata and the physical rename all use this formatted form
            // rather than the raw input.
            tableName = new CustomSqlMappingGenerator(mappingGenerator.CreateApplicationPreferences(string.Empty, new NMG.Core.Domain.Table()), new NMG.Core.Domain.Table()).Formatter.FormatSingular(tableName);
            // Throws CustomException if the layer id is missing or inactive, so the rename goes no
            // further for deleted layers.
            var old = (Hashtable)FindActiveItemById(TABLES.LAYERS, id);
            var serviceId = (int)old[AD.SERVICEID];
            var oldName = (string)old[AD.TABLENAME];

            // When the layer's Name already equals the formatted name, nothing is written and no
            // SQL runs.
            if ((string)old[AD.NAME] == tableName) return tableName;
            var tmp = new SessionManager();
            // The table lives in the service's own database, so a session for that server is
            // opened instead of the per-request metadata session.
            var session = tmp.OpenSessionForServerId(serviceId, false);
            // pg_class is PostgreSQL's relation catalog, and any relation whose relname matches
            // blocks the rename. The name is bound as a parameter, not concatenated.
            if (session.CreateSQLQuery("Select * from pg_class where relname = :relname").SetString("relname", tableName).List().Count > 0)
            {
                throw new CustomException("the table " + tableName + " exists in database");
            }

            old[AD.NAME] = tableName;
            old[AD.TABLENAME] = tableName;
            // The XML mapping must be regenerated with the new name before saving, because it
            // embeds the table name the layer maps to.
            var newMappingName = GenerateLayerMapping(id, tableName);
            old[AD.XMLMAPPING] = newMappingName;
            ContextPerRequest.GetCurrentSession().Save(TABLES.LAYERS, old);
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(old));
            // The physical ALTER TABLE runs last, after the metadata row is flushed and the cache
            // layer updated.
            session.CreateSQLQuery("Alter table " + QuoteIdentifier(oldName) + " Rename to " + QuoteIdentifier(tableName)).ExecuteUpdate();
            tmp.Dispose();
            return tableName;
        }

        private static string QuoteIdentifier(string name)
        {
            // Sql_Delimiter supplies the opening character at index 0 and the closing one at index
            // 1. Every closing character inside the name is doubled so it cannot end the
            // identifier early. For the pair [ ], the name a]b becomes [a]]b].
            var open = ServerHelper.Sql_Delimiter[0].ToString();
            var close = ServerHelper.Sql_Delimiter[1].ToString();
            return open + name.Replace(close, close + close) + close;
        }

        private string GenerateLayerMapping(int id, string newTableName)
        {
            // Layer settings come from the in-memory configuration. TableName and Name are
            // overwritten on the returned object so the generated mapping targets the new table.
            var layer = MetaDataConfigHelper.FindLayerById(id, false);
            layer.TableName = newTableName;
            layer.Name = newTableName;
            var mt = Adapter.ConvertLayerConfigToTable(layer);
            var nmg = new CustomSqlMappingGenerator(mappingGenerator.CreateApplicationPreferences(string.Empty, mt), mt);
            return nmg.GenerateMapping(layer.ServiceId, out _, true, true, false, null, true);
        }
        /// <summary>
        /// update domain name
        /// </summary>
        /// <param name="originDomain"> origin domain</param>
        /// <returns> new origin domain </returns>
        public OriginDomain UpdateOriginDomain(OriginDomain originDomain)
        {
            // Only the Name column is changed. The argument object is returned as given.
            var old = (Hashtable)FindActiveItemById(TABLES.ORIGINDOMAINS, originDomain.Id);
            old[AD.NAME] = originDomain.Name;
            ContextPerRequest.GetCurrentSession().Save(TABLES.ORIGINDOMAINS, old);
            ContextPerRequest.GetCurrentSession().Flush();
            // CORS origins are rebuilt after the flush so the renamed domain takes effect for
            // later requests.
            GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
            return originDomain;
        }

        /// <summary>
        /// Gets the need objet by given id and table name
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <param name="id">value for db</param>
        /// <returns>The Active one object by given id and tablename</returns>
        public object FindActiveItemById(string tableName, int id)
        {
            // State 0 is the active state, so inactive (soft-deleted) rows are invisible here.
            // With several matches, the first row in list order is returned.
            var dt = ContextPerRequest.GetCurrentSession().CreateCriteria(tableName)
                .Add(Restrictions.Eq(AD.ID, id))
                .Add(Restrictions.Eq(AD.STATE, 0))
                .List();
            if (dt.Count == 0) throw new CustomException($"record id={id} in table {tableName} is not found");
            return dt[0];
        }

        /// <summary>
        /// Create a new service 
        /// </summary>
        /// <param name="service">Service Object</param>
        public Service InsertService(Service service)
        {
            // Checks run before anything is written: license rules, reachability of the
            // connection, then name uniqueness. Any failure throws and no row is saved.
            licenseService.ValidateService(service);
            licenseService.ValidateServiceConnection(service);
            EnsureUniqueServiceName(service);
            var ht = CreateMetaDataHashtable(service);
            ht[AD.TYPE] = (int)service.ServiceType;
            // Called only for its throw: an unknown or inactive folder aborts the insert, and the
            // returned row is discarded.
            FindActiveItemById(TABLES.FOLDERS, service.FolderId);
            ht[AD.FOLDERID] = service.FolderId;
            ht[AD.ISCACHED] = service.IsCached;

            ht[AD.ISWMSENABLED] = service.IsWMSEnabled;
            ht[AD.ISPUBLIC] = service.IsAllowAnonymous;
            ht[AD.CONNECTFOR] = service.ConnectionId;
            ht[AD.MAXRECORDCOUNT] = service.MaxRecordCount;
            ht[AD.MINSCALE] = service.MinScale;
            ht[AD.MAXSCALE] = service.MaxScale;
            ht[AD.STOP] = service.IsStopped;
            ht[AD.SPATIALREFERENCE] = service.SpatialReference;

            ContextPerRequest.GetCurrentSession().Save(TABLES.SERVICES, ht);
            ContextPerRequest.GetCurrentSession().Flush();
            // Save assigns the generated id into the hashtable, so the id is only available from
            // here on.
            service.Id = (int)ht[AD.ID];
            service = hashtableAdapter.HashtableToObject<Service>(ht);
            // The connection row is loaded so the cached service carries its full Connection
            // object, not just the id.
            var connection = (Hashtable)FindActiveItemById(TABLES.CONNECTIONS, service.ConnectionId);
            service.Connection = hashtableAdapter.HashtableToObject<Connection>(connection);
            MetaDataConfigHelper.InsertService(service);

            return service;
        }
        private void EnsureUniqueServiceName(Service service)
        {
            // Uniqueness is checked against the services in the in-memory host configuration, not
            // the database. The comparison is exact and case-sensitive. A service with the same Id
            // is skipped, so an update that keeps its own name passes.
            if (Models.Singleton.GetHostConfig().ServiceConfigs.Any(a => a.Name == service.Name && a.Id != service.Id))
                throw new CustomException("There is a service with same name " + service.Name + " already running");
        }

        /// <summary>
        /// Updates the time field id.
        /// </summary>
        /// <param name="layerId">The layer id</param>
        /// <param name="timeFieldId">The time field id.</param>
        public void UpdateLayerTimeFieldId(int layerId, int timeFieldId)
        {
            // The field is looked up in the cached layer configuration. An id not among that
            // layer's fields is rejected before any database access.
            var fd = MetaDataConfigHelper.FindLayerById(layerId, false).Fields.FirstOrDefault(a => a.Id == timeFieldId);
            if (fd == null)
            {
                throw new CustomException("The field " + timeFieldId + " cannot be found in layer " + layerId);
            }
            // Only Date fields qualify as a time field. For example, a text field id throws here
            // even though it belongs to the layer.
            if (fd.Type != Models.Field.FieldType.Date)
            {
                throw new CustomException("The field must be Date type");
            }
            var ht = (Hashtable)FindActiveItemById(TABLES.LAYERS, layerId);
            ht[AD.TIMEFIELDID] = timeFieldId;
            ContextPerRequest.GetCurrentSession().SaveOrUpdate(TABLES.LAYERS, ht);
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(ht));
        }
        /// <summary>
        /// Update service info
        /// </summary>
        /// <param name="service">service object</param>
        public Service UpdateService(Service service)
        {
            // An update first requires the service to be enabled under the license, then the same
            // service validation and name rule as an insert.
            licenseService.ValidateServiceEnabled(service.Id);
            licenseService.ValidateService(service);
            EnsureUniqueServiceName(service);
            var old = (Hashtable)FindActiveItemById(TABLES.SERVICES, service.Id);
            // Only these columns are copied. Folder, connection and spatial reference keep their
            // stored values.
            old[AD.NAME] = service.Name;
            old[AD.TYPE] = service.ServiceType;
            old[AD.ISCACHED] = service.IsCached;
            old[AD.ISWMSENABLED] = service.IsWMSEnabled;
            old[AD.MINSCALE] = service.MinScale;
            old[AD.MAXSCALE] = service.MaxScale;
            old[AD.MAXRECORDCOUNT] = service.MaxRecordCount;
            old[AD.ISPUBLIC] = service.IsAllowAnonymous;
            old[AD.STOP] = service.IsStopped;
            ContextPerRequest.GetCurrentSession().Save(typeof(Service).Name, old);
            ContextPerRequest.GetCurrentSession().Flush();
            service = hashtableAdapter.HashtableToObject<Service>(old);
            MetaDataConfigHelper.UpdateService(service);
            return service;
        }


        /// <summary>
        /// Updates service status by serviceId
        /// </summary>
        /// <param name="serviceId"></param>
        /// <param name="status"></param>
        /// <returns>The service info</returns>
        public Service UpdateServiceStatus(int serviceId, bool status)
        {
            // Unlike FindActiveItemById, there is no State filter, so inactive services can also
            // be toggled. An unknown id fails at the [0] index rather than with a CustomException.
            var old = (Hashtable)ContextPerRequest.GetCurrentSession().CreateCriteria(TABLES.SERVICES)
                .Add(
                (Restrictions.Eq(AD.ID, serviceId)))
                .List()[0];
            // The flag is stored in the STOP column, so passing true marks the service as stopped.
            old[AD.STOP] = status;
            ContextPerRequest.GetCurrentSession().Save(TABLES.SERVICES, old);
            ContextPerRequest.GetCurrentSession().Flush();
            var service = hashtableAdapter.HashtableToObject<Service>(old);
            MetaDataConfigHelper.UpdateService(service);
            return service;

        }
        /// <summary>
        /// deletes a record from db by given metadata type and id
        /// </summary>
        /// <param name="id">value for db</param>
        public void DeleteMetadata(int id, MetadataType type, bool needDeleteTable)
        {
            string tbName;
            switch (type)
            {
                case MetadataType.Folder:
                    tbName = TABLES.FOLDERS;
                    break;
                case MetadataType.OriginDomain:
                    tbName = TABLES.ORIGINDOMAINS;
                    break;
                case MetadataType.Service:
                    tbName = TABLES.SERVICES;
                    break;

                // Every type other than Folder, OriginDomain and Service is handled as a layer.
                default:
                    tbName = TABLES.LAYERS;
                    break;
            }
            // No State filter is applied here either, so an already inactive record is processed
            // again.
            var old = (Hashtable)ContextPerRequest.GetCurrentSession().CreateCriteria(tbName).Add(
                (Restrictions.Eq(AD.ID, id))).List()[0];
            if (type == MetadataType.Folder)
            {
                // Deleting a folder cascades: each service in the folder's Services collection is
                // marked inactive and its layers are deleted in turn.
                foreach (Hashtable item in (IList)old[TABLES.SERVICES])
                {
                    item[AD.STATE] = State.Inactive;
                    ContextPerRequest.GetCurrentSession().Save(TABLES.SERVICES, item);
                    DeleteChildLayers(item, needDeleteTable);
                }
            }
            else if (type == MetadataType.Service)
            {
                DeleteChildLayers(old, needDeleteTable);
            }
            else if (type != MetadataType.OriginDomain)
            {
                DropLayerTable(old, needDeleteTable);
            }
            // The record itself is only flagged inactive. The single Flush below also writes all
            // the child saves made above.
            old[AD.STATE] = State.Inactive;
            ContextPerRequest.GetCurrentSession().Save(tbName, old);
            ContextPerRequest.GetCurrentSession().Flush();
            RemoveMetadataCache(id, type);
            if (type == MetadataType.OriginDomain)
                GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
        }

        /// <summary>
        /// Origin domains have no cached entry. Their removal takes effect through the CORS
        /// reconfiguration in DeleteMetadata instead.
        /// </summary>
        private static void RemoveMetadataCache(int id, MetadataType type)
        {
            switch (type)
            {
                case MetadataType.Folder:
                    MetaDataConfigHelper.DeleteFolder(id);
                    break;
                case MetadataType.Service:
                    MetaDataConfigHelper.DeleteService(id);
                    break;
                case MetadataType.OriginDomain:
                    break;
                default:
                    MetaDataConfigHelper.DeleteLayer(id);
                    break;
            }
        }

        /// <summary>
        /// remove current cache
        /// </summary>
        /// <param name="serviceId">serviceId</param>
        public void ClearTileCache(int serviceId)
        {
            // Tiles are stored per service under the non-spatial prefix plus the service id. For
            // service 12 the key is the prefix followed by 12, so every layer's tiles in that
            // service are removed together.
            var key = CacheHelper.NonSpatialCachePrefix + serviceId;
            tileRenderer.DeleteTileDirectory(key);
        }

        private void DropLayerTable(Hashtable a, bool needDeleteTable)
        {
            var serviceId = (int)a[AD.SERVICEID];
            var layer = MetaDataConfigHelper.FindLayerById((int)a[AD.ID], false);
            // The service's tile cache is cleared for every deleted layer, even when the table
            // itself is kept.
            var key = CacheHelper.NonSpatialCachePrefix + a[AD.SERVICEID];
            tileRenderer.DeleteTileDirectory(key);
            // The table is dropped only when the layer is still in the cache, is not versioned and
            // the caller asked for it. Otherwise the data stays in the service database.
            if (layer != null && !layer.IsVersioned && needDeleteTable)
            {
                var tmp = new SessionManager();
                var session = tmp.OpenSessionForServerId(serviceId, false);
                var drop = session.CreateSQLQuery("Drop Table " + QuoteIdentifier(layer.TableName));
                drop.List();
                tmp.Dispose();
            }

        }

        public void UpdateLayerBoolField(string fieldName, int layerId, bool boolValue)
        {
            var ht = (Hashtable)FindActiveItemById(TABLES.LAYERS, layerId);
            // fieldName is used directly as the dynamic-map key, so it must match a mapped column
            // name of the layer entity.
            ht[fieldName] = boolValue;
            ContextPerRequest.GetCurrentSession().Save(TABLES.LAYERS, ht);
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(ht));
        }

        public void UpdateLayerXmlField(string fieldName, int layerId, string xmlValue)
        {
            var ht = (Hashtable)FindActiveItemById(TABLES.LAYERS, layerId);
            // Same pattern as the boolean variant: the value is stored under the caller-supplied
            // key, saved, flushed and then pushed to the cache.
            ht[fieldName] = xmlValue;
            ContextPerRequest.GetCurrentSession().Save(TABLES.LAYERS, ht);
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(ht));
        }

        private void DeleteChildLayers(Hashtable a, bool needDeleteTable)
        {
            // Each layer of the given service row is inactivated and possibly dropped. No Flush
            // happens here, because DeleteMetadata flushes once after the parent is saved.
            foreach (Hashtable item in (IList)a[TABLES.LAYERS])
            {
                item[AD.STATE] = State.Inactive;
                ContextPerRequest.GetCurrentSession().Save(TABLES.LAYERS, item);
                DropLayerTable(item, needDeleteTable);
            }
        }

        #endregion



        internal Layer CreateLayer(Layer layer)
        {
            try
            {
                licenseService.ValidateLayer(layer);
                var ht = CreateMetaDataHashtable(layer);
                // New layers are always editable, whatever the caller sent.
                layer.IsEditable = true;
                // Ensures the parent service exists and is active before the layer row is built.
                FindActiveItemById(TABLES.SERVICES, layer.ServiceId);
                ht[AD.SERVICEID] = layer.ServiceId;
                ht[AD.TYPE] = 0;
                ht[AD.ISEDITABLE] = layer.IsEditable;
                // A new layer starts unavailable, not queryable, and with WMS and WFS off. OData
                // follows the caller's value.
                ht[AD.ISAVAILABLE] = false;
                ht[AD.ISQUERIABLE] = false;
                ht[AD.ISWMSENABLED] = false;
                ht[AD.ISWFSQUERYENABLE] = false;
                ht[AD.ISWFSUPDATEENABLE] = false;
                ht[AD.ISODATAENABLED] = layer.IsODataEnabled;
                ht[AD.XMLMAPPING] = layer.XmlMapping;
                // The extent is initialised as a placeholder: a MultiPoint of two copies of the
                // origin point (0,0).
                var pt = new NetTopologySuite.Geometries.Point(0, 0);
                ht[AD.EXTENT] = new NetTopologySuite.Geometries.MultiPoint(new[] { pt, pt });

                ContextPerRequest.GetCurrentSession().Save(TABLES.LAYERS, ht);
                ContextPerRequest.GetCurrentSession().Flush();
                layer.Id = (int)ht[AD.ID];
                layer = _hashtableToLayer(ht);
                // The layer is added to the in-memory configuration only after the row has an id.
                // The service's tile cache is then cleared so existing tiles are re-rendered.
                MetaDataConfigHelper.AddLayer(this, layer);
                ClearTileCache(layer.ServiceId);

                return layer;
            }
            catch (Exception e)
            {
                // Any failure from validation, the lookups or the save is passed to the caller as
                // the same exception object.
                throw e;
            }
        }
    }
}
