/*
 * Maintains catalog records for layers, services, folders and origin domains, handled as
 * Hashtables through the current NHibernate session. Most write methods follow one sequence:
 * FindRecord loads an active row or throws, columns are set on the Hashtable, the session saves
 * and flushes, and then the matching ServiceLayerHelpers entry is refreshed or a cache is cleared.
 * Deletion is soft: DeleteMetadata sets the state column to Inactive and cascades from folders to
 * services to layers. Origin domain changes also re-run the Web API CORS configuration.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Http;
using App.Errors;
using CydeTia.Mapping;
using CydeTia.Models.AdminViewModels;
using CydeTia.Publishing;
using CydeTia.Sessions;
using DataSessions;
using Hosting;
using Localization;
using NMG.Core.Domain;
using ServiceLayerManagement;

namespace Admin.Layers
{
    internal partial class CatalogManager
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CydeTia.Models.AdminViewModels.LayerEventSetting SaveEventSettings(CydeTia.Models.AdminViewModels.LayerEventSetting eventSetting,
            CydeTia.Models.AdminViewModels.PubNubSetting pubNubSetting,
            CydeTia.Models.AdminViewModels.AzureSetting azureSetting)
        {
            // The layer row must be active, or FindRecord throws before any flag is touched.
            System.Collections.Hashtable layer =
                (Hashtable)FindRecord(StringResources.GetString2(14396),
                    eventSetting.Id);
            // The nine flags form three groups of add, update and delete switches, one group per
            // channel. Each is copied straight from the view model onto its own column.
            layer[StringResources.GetString2(19966)] =
                eventSetting.SignalRIsAddEventEnabled;
            layer[StringResources.GetString2(20018)] =
                eventSetting.SignalRIsUpdateEventEnabled;
            layer[StringResources.GetString2(20076)] =
                eventSetting.SignalRIsDeleteEventEnabled;

            layer[StringResources.GetString2(20134)] =
                eventSetting.PubNubIsAddEventEnabled;
            layer[StringResources.GetString2(20184)] =
                eventSetting.PubNubIsUpdateEventEnabled;
            layer[StringResources.GetString2(20240)] =
                eventSetting.PubNubIsDeleteEventEnabled;
            
            layer[StringResources.GetString2(20296)] =
                eventSetting.AzureIsAddEventEnabled;
            layer[StringResources.GetString2(20344)] =
                eventSetting.AzureIsUpdateEventEnabled;
            layer[StringResources.GetString2(20398)] =
                eventSetting.AzureIsDeleteEventEnabled;
            // The row is flushed before UpdateLayer so that the in-memory layer built by ToLayer
            // matches what was stored.
            SessionHelper.CurrentSession().Save(StringResources.GetString2(14396), (object)layer);
            SessionHelper.CurrentSession().Flush();
            ServiceLayerHelpers.UpdateLayer(ToLayer(layer));
            // Null keys become empty strings before they reach SetSetting, so a setting cleared in
            // the form is stored as empty rather than passed as null.
            if (pubNubSetting.PublishKey == null)
                pubNubSetting.PublishKey = "";
            if (pubNubSetting.SubscribeKey == null)
                pubNubSetting.SubscribeKey = "";
            // These setting keys are constants with no layer id in them, so the same key and
            // connection values are written whichever layer is being saved.
            columnWriter.SetSetting(StringResources.GetString2(20730), pubNubSetting.PublishKey);
            columnWriter.SetSetting(StringResources.GetString2(20768), pubNubSetting.SubscribeKey);
            if (azureSetting.ConnectionString == null)
                azureSetting.ConnectionString = "";
            if (azureSetting.EventHubName == null)
                azureSetting.EventHubName = "";
            columnWriter.SetSetting(StringResources.GetString2(20808),
                azureSetting.EventHubName);
            columnWriter.SetSetting(StringResources.GetString2(20846),
                azureSetting.ConnectionString);
            // The incoming object is returned unchanged and is not re-read from the saved row.
            return eventSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string RenameLayer(int layerId,
            string tableName)
        {
            // The new name goes through the mapping generator's singular formatter first. The
            // comparison, the checks and the stored columns all use this formatted form, and it is
            // also the value returned.
            tableName = new MappingGenerator(schemaBuilder.CreatePreferences("", new NMG.Core.Domain.Table()), new NMG.Core.Domain.Table()).Formatter.FormatSingular(tableName);
            Hashtable layer = (Hashtable)FindRecord(StringResources.GetString2(14396), layerId);
            // This is the same column that AddLayer fills with ServiceId. Here it selects the
            // connection session used for the SQL below.
            int configId = (int)layer[StringResources.GetString2(19912)];
            // The old name is captured here because the same column is overwritten a few lines
            // later, and the final query needs both names.
            string oldTableName = (string)layer[StringResources.GetString2(19772)];
            // If the formatted name equals the current one, nothing is queried or written and the
            // name is simply returned.
            if ((string)layer[StringResources.GetString2(12184)] != tableName)
            {
                // The word-character check runs only for a non-empty name. For example,
                // "roads_2024" passes, while "roads-2024" throws before any connection is opened.
                if (!string.IsNullOrEmpty(tableName) && !Regex.IsMatch(tableName, @"^\w+$"))
                    throw new UnsupportedServerException(string.Format("The table name {0} contains invalid characters.", tableName));
                SessionProvider provider = new SessionProvider();
                var session = provider.OpenConnectionSession(configId, false);
                // The new name is formatted into a query on the layer's connection. Any returned
                // row makes the rename fail before anything is changed.
                if (session.CreateSQLQuery(string.Format(StringResources.GetString2(20892), tableName)).List().Count > 0)
                    throw new UnsupportedServerException(string.Format(StringResources.GetString2(21074), tableName));
                layer[StringResources.GetString2(12184)] = tableName;
                layer[StringResources.GetString2(19772)] = tableName;
                // The mapping XML is regenerated from the layer config using the new name and
                // stored with the row. It is saved and flushed before the second query runs on the
                // connection.
                string mapping = CreateLayerTable(layerId, tableName);
                layer[StringResources.GetString2(20574)] = mapping;
                SessionHelper.CurrentSession().Save(StringResources.GetString2(14396),
                    (object)layer);
                SessionHelper.CurrentSession().Flush();
                // This query is built from both the old and the new name and runs on the
                // connection session, not the catalog session.
                session.CreateSQLQuery(string.Format(StringResources.GetString2(21130), oldTableName, tableName)).ExecuteUpdate();
                ServiceLayerHelpers.UpdateLayer(ToLayer(layer));
                provider.Dispose();
            }
            return tableName;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string CreateLayerTable(int layerId,
            string tableName)
        {
            // The config comes from ServiceLayerHelpers. Its TableName and Name are set to the new
            // name before BuildTable, so the generated mapping describes the renamed table.
            CydeTia.Configs.LayerConfig config = ServiceLayerHelpers.GetLayerConfigById(layerId);
            config.TableName = tableName;
            config.Name = tableName;
            Table table = ServiceMapper.BuildTable(config);
            MappingGenerator generator = new MappingGenerator(schemaBuilder.CreatePreferences("", table), table);
            string output;
            // Only the returned XML string is kept; the out value is discarded.
            return generator.GenerateMappingXml(config.ServiceId, out output, true, true, false, null, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CydeTia.Models.AdminViewModels.OriginDomain UpdateOriginDomain(CydeTia.Models.AdminViewModels.OriginDomain domain)
        {
            Hashtable record = (Hashtable)FindRecord(StringResources.GetString2(20686),
                domain.Id);
            // Only the name column changes; the other columns of the domain row keep their stored
            // values.
            record[StringResources.GetString2(12184)] = domain.Name;
            SessionHelper.CurrentSession().Save(StringResources.GetString2(20686),
            (object)record);
            SessionHelper.CurrentSession().Flush();
            // CORS settings are rebuilt after the flush, so the new domain name takes effect
            // without a restart.
            GlobalConfiguration.Configure(CydeTia.WebApiConfig.ChangeCors);
            return domain;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal object FindRecord(string entityName,
            int id)
        {
            // Two filters apply: the id must equal the given value and the state column must equal
            // 0. DeleteMetadata sets that same state column to Inactive, and rows changed that way
            // are not returned here.
            IList results = SessionHelper.
                CurrentSession().
                CreateCriteria(entityName).
                Add(NHibernate.Criterion.Restrictions.Eq(StringResources.GetString2(13586), id)).
                Add(NHibernate.Criterion.Restrictions.Eq(StringResources.GetString2(13212), 0)).
                List();
            // No match throws an UnsupportedServerException built from the id and entity name.
            // Callers that ignore the return value use this throw as an existence check.
            if (results.Count == 0)
                throw new UnsupportedServerException(string.Format(StringResources.GetString2(13594), id, entityName));
            // Only the first row is returned when several match.
            return results[0];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CydeTia.Models.AdminViewModels.Service AddService(CydeTia.Models.AdminViewModels.Service service)
        {
            // The type, connection and name checks all run before any row is built, so a rejected
            // service leaves the database untouched.
            serviceLinker.ValidateServiceType(service);
            serviceLinker.ValidateServiceConnection(service);
            EnsureUniqueServiceName(service);
            Hashtable record = ToHashtable(service);
            record[StringResources.GetString2(21188)] = service.ServiceType;
            // This confirms that the target folder exists and is active; the returned record is
            // not used.
            FindRecord(StringResources.GetString2(20714),
                service.FolderId);
            record[StringResources.GetString2(21214)] = service.FolderId;
            record[StringResources.GetString2(21234)] = service.IsCached;
            record[StringResources.GetString2(21254)] = service.IsWMSEnabled;
            record[StringResources.GetString2(21282)] = service.IsAllowAnonymous;
            record[StringResources.GetString2(21318)] = service.ConnectionId;
            record[StringResources.GetString2(21346)] = service.MaxRecordCount;
            record[StringResources.GetString2(20598)] = service.MinScale;
            record[StringResources.GetString2(20618)] = service.MaxScale;
            // The row is saved and flushed before its id column is read, and the service is then
            // rebuilt from the stored Hashtable.
            SessionHelper.CurrentSession().Save(StringResources.GetString2(15236), (object)record);
            SessionHelper.CurrentSession().Flush();
            service.Id = (int)record[StringResources.GetString2(13586)];
            service = entityMapper.FromHashtable<Service>(record);
            // The connection is loaded separately and attached, so the service handed to
            // AddServiceIfMissing carries its connection details.
            Hashtable connection = (Hashtable)FindRecord(StringResources.GetString2(13188),
                service.ConnectionId);
            service.Connection = entityMapper.FromHashtable<CydeTia.Models.AdminViewModels.Connection>(connection);
            ServiceLayerHelpers.AddServiceIfMissing(service);
            return service;
        }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void EnsureUniqueServiceName(CydeTia.Models.AdminViewModels.Service service)
{
        // Names are compared case-insensitively against every hosted service config, skipping the
        // config with the same id. For example, renaming service 5 to "Roads" is allowed when only
        // config 5 is called "roads", but it throws if config 7 is called "ROADS". When a new
        // service has not been saved yet, its Id is compared as it stands.
        if (HostConfigLoader.GetHostConfig().ServiceConfigs.Any(delegate(CydeTia.Configs.ServiceConfig config)
        { return config.Name.Equals(service.Name, StringComparison.CurrentCultureIgnoreCase) && config.Id != service.Id; }))
        {
            throw new UnsupportedServerException(string.Format(StringResources.GetString2(21378), service.Name));
        }
    }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetTimeField(int layerId,
            int timeFieldId)
        {
            // The field is looked up in the cached layer config rather than in the database row.
            CydeTia.Models.AdminViewModels.Field field = ServiceLayerHelpers.GetLayerConfigById(layerId).Fields.FirstOrDefault(delegate(CydeTia.Models.AdminViewModels.Field candidate)
            { return candidate.Id == timeFieldId; });
            if (field == null)
            {
                throw new UnsupportedServerException(
                    string.Format(StringResources.GetString2(21456),
                        timeFieldId,
                        layerId));
            }
            // Only Date fields are accepted as the time field, and any other type is rejected
            // before the row is loaded.
            if (field.Type != CydeTia.Models.Field.FieldType.Date)
            {
                throw new UnsupportedServerException(StringResources.GetString2(21526));
            }
            Hashtable layer = (Hashtable)FindRecord(StringResources.GetString2(14396),
                layerId);
            layer[StringResources.GetString2(20548)] = timeFieldId;
            // This method uses SaveOrUpdate, whereas the other writers in this class call Save.
            SessionHelper.CurrentSession().SaveOrUpdate(StringResources.GetString2(14396),
                (object)layer);
            SessionHelper.CurrentSession().Flush();
            ServiceLayerHelpers.UpdateLayer(ToLayer(layer));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CydeTia.Models.AdminViewModels.Service UpdateService(CydeTia.Models.AdminViewModels.Service service)
        {
            // The config must already exist for this id. Unlike AddService, the connection is not
            // validated again.
            serviceLinker.ValidateServiceConfigById(service.Id);
            serviceLinker.ValidateServiceType(service);
            EnsureUniqueServiceName(service);
            Hashtable record = (Hashtable)FindRecord(StringResources.GetString2(15236),
                service.Id);
            // Only name, type, caching, WMS, scale range, record limit and anonymous access are
            // copied. Folder and connection columns keep their stored values.
            record[StringResources.GetString2(12184)] = service.Name;
            record[StringResources.GetString2(21188)] = service.ServiceType;
            record[StringResources.GetString2(21234)] = service.IsCached;
            record[StringResources.GetString2(21254)] = service.IsWMSEnabled;
            record[StringResources.GetString2(20598)] = service.MinScale;
            record[StringResources.GetString2(20618)] = service.MaxScale;
            record[StringResources.GetString2(21346)] = service.MaxRecordCount;
            record[StringResources.GetString2(21282)] = service.IsAllowAnonymous;
            // The entity name here comes from the type name rather than from the resource string
            // that AddService uses.
            SessionHelper.CurrentSession().Save(typeof(Service).Name,
                (object)record);
            SessionHelper.CurrentSession().Flush();
            service = entityMapper.FromHashtable<Service>(record);
            ServiceLayerHelpers.UpdateService(service);
            return service;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void DeleteMetadata(int id, 
            CydeTia.Models.AdminViewModels.MetadataType type)
        {
            string entityName = "";
            // Any MetadataType not listed, such as a layer, falls to the default entity.
            switch (type)
            {
                case CydeTia.Models.AdminViewModels.MetadataType.Folder:
                    entityName = StringResources.GetString2(20714);
                    break;
                case CydeTia.Models.AdminViewModels.MetadataType.OriginDomain:
                    entityName = StringResources.GetString2(20686);
                    break;
                case CydeTia.Models.AdminViewModels.MetadataType.Service:
                    entityName = StringResources.GetString2(15236);
                    break;
                default:
                    entityName = StringResources.GetString2(14396);
                    break;
            }
            // Unlike FindRecord, this lookup has no state filter, so it also matches rows that are
            // already inactive.
            Hashtable record = (Hashtable)SessionHelper.CurrentSession().CreateCriteria(entityName).Add(
                NHibernate.Criterion.Restrictions.Eq(StringResources.GetString2(13586), id)).List()[0];
            // For a folder, every service in its bag is marked Inactive and saved, and each
            // service's layers are then deactivated in turn.
            if (type == CydeTia.Models.AdminViewModels.MetadataType.Folder)
            {
                var services = (NHibernate.Collection.Generic.PersistentGenericBag<object>)
                    record[StringResources.GetString2(15236)];
                foreach (Hashtable service in services)
                {
                    service[StringResources.GetString2(13212)] =
                        CydeTia.Models.AdminViewModels.State.Inactive;
                    SessionHelper.CurrentSession().Save(StringResources.GetString2(15236), (object)service);
                    DeactivateLayers(service);
                }
            }
            else if (type == CydeTia.Models.AdminViewModels.MetadataType.Service)
            {
                DeactivateLayers(record);
            }
            else
            {
                // For any other type, the record's cache entry is cleared through ClearLayerCache,
                // which keys on the record's service-id column.
                ClearLayerCache(record);
            }
            record[StringResources.GetString2(13212)] =
                CydeTia.Models.AdminViewModels.State.Inactive;
            // A single flush here commits the record together with the cascaded service and layer
            // saves made above, none of which flushed on their own.
            SessionHelper.CurrentSession().Save(entityName, (object)record);
            SessionHelper.CurrentSession().Flush();
            // The in-memory entries are removed only after the flush, so the cached state never
            // runs ahead of the stored rows.
            ClearMetadataCache(id, type);
            if (type == CydeTia.Models.AdminViewModels.MetadataType.OriginDomain)
            {
                GlobalConfiguration.Configure(CydeTia.WebApiConfig.ChangeCors);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ClearMetadataCache(int id,
            CydeTia.Models.AdminViewModels.MetadataType type)
        {
            // Each type maps to one ServiceLayerHelpers removal. Origin domains have no entry to
            // remove, and any other type is treated as a layer.
            if (type == CydeTia.Models.AdminViewModels.MetadataType.Folder)
            {
                ServiceLayerHelpers.DeleteFolder(id);
                return;
            }
            if (type == CydeTia.Models.AdminViewModels.MetadataType.Service)
            {
                ServiceLayerHelpers.DeleteService(id);
                return;
            }
            if (type == CydeTia.Models.AdminViewModels.MetadataType.OriginDomain)
                return;
            ServiceLayerHelpers.DeleteLayer(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ClearServiceCache(int serviceId)
        {
            // The cache name is a fixed prefix followed by the service id; for service 12 it is
            // that prefix plus "12".
            string cacheName = StringResources.GetString2(17604) +
                serviceId.ToString();
            cacheInvalidator.ClearLayerCache(cacheName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearLayerCache(System.Collections.Hashtable layer)
        {
            // The key uses the layer's service-id column with the same prefix as
            // ClearServiceCache, so clearing one layer invalidates the whole service's cache
            // entry.
            cacheInvalidator.ClearLayerCache(string.Concat(StringResources.GetString2(17604), layer[StringResources.GetString2(19912)]));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetLayerFlag(string flagName,
            int layerId,
            bool value)
        {
            // The caller-supplied flagName is used directly as the column key, so it must match a
            // mapped column of the layer entity.
            Hashtable layer = (Hashtable)FindRecord(StringResources.GetString2(14396), layerId);
            layer[flagName] = value;
            SessionHelper.CurrentSession().Save(StringResources.GetString2(14396), (object)layer);
            SessionHelper.CurrentSession().Flush();
            ServiceLayerHelpers.UpdateLayer(ToLayer(layer));
        }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void DeactivateLayers(Hashtable service)
        {
            // Each layer in the service's bag is marked Inactive and saved without a flush. The
            // caller, DeleteMetadata, flushes once after all cascaded saves.
            foreach (Hashtable layer in (NHibernate.Collection.Generic.PersistentGenericBag<object>)service[StringResources.GetString2(14396)])
            {
                layer[StringResources.GetString2(13212)] =
                    CydeTia.Models.AdminViewModels.State.Inactive;
                SessionHelper.CurrentSession().Save(StringResources.GetString2(14396), (object)layer);
                ClearLayerCache(layer);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CydeTia.Models.AdminViewModels.Layer AddLayer(CydeTia.Models.AdminViewModels.Layer layer)
        {
            // Access is validated before IsEditable is forced to true, and that forced true value
            // is what gets stored in the editable column.
            serviceLinker.ValidateLayerAccess(layer);
            Hashtable record = ToHashtable(layer);
            layer.IsEditable = true;
            // This confirms that the parent service exists and is active; the returned record is
            // not used.
            FindRecord(StringResources.GetString2(15236),
                layer.ServiceId);
            record[StringResources.GetString2(19912)] = layer.ServiceId;
            // A new layer starts with this column at 0. The two columns after the editable flag,
            // and the three that SaveEventSettings fills from the SignalR flags, all start false.
            record[StringResources.GetString2(14368)] = 0;
            record[StringResources.GetString2(13852)] = layer.IsEditable;
            record[StringResources.GetString2(20452)] = false;
            record[StringResources.GetString2(20506)] = false;
            record[StringResources.GetString2(19966)] = false;
            record[StringResources.GetString2(20018)] = false;
            record[StringResources.GetString2(20076)] = false;
            record[StringResources.GetString2(19934)] = layer.IsODataEnabled;
            record[StringResources.GetString2(20574)] = layer.XmlMapping;
            NetTopologySuite.Geometries.Point origin =
                new NetTopologySuite.Geometries.Point(0, 0);
            // The geometry column is initialised to a MultiPoint made of two (0,0) points.
            record[StringResources.GetString2(19896)] =
                new NetTopologySuite.Geometries.MultiPoint(
                new NetTopologySuite.Geometries.Point[] { origin, origin });
            SessionHelper.CurrentSession().Save(StringResources.GetString2(14396),
                (object)record);
            SessionHelper.CurrentSession().Flush();
            // The id is read only after Save and Flush, and the layer is then rebuilt with ToLayer
            // from the stored row.
            layer.Id = (int)record[StringResources.GetString2(13586)];
            layer = ToLayer(record);
            ServiceLayerHelpers.AddLayerToService(this, layer);
            // The service's cache is cleared after the layer has been added to it, so the next
            // read reflects the new layer.
            ClearServiceCache(layer.ServiceId);
            return layer;
        }
    }
}
