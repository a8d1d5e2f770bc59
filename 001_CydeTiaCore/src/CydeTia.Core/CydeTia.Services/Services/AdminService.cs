/*
 * Edits and lists the metadata for layers, services, folders and origin domains, which is stored
 * as Hashtable entities in the current per-request NHibernate session. Updates follow one pattern:
 * FindActiveItemById loads a Hashtable, fields are changed, then Save and Flush write it, and most
 * of them then refresh the in-memory configuration through MetaDataConfigHelper. The listing
 * methods query rows whose ActiveStatus is 0, convert them with hashtableAdapter or
 * _hashtableToLayer, and hand the results to licenseService. A filter expression is tried against
 * the layer's own data source before it is saved. An all-zero extent is replaced by the bounds of
 * the layer's geometries.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using NetTopologySuite.Geometries;
using NHibernate;
using NHibernate.Criterion;
using ObjectMapping;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web.Http;
using CydeTia.Adapters;

namespace CydeTia.Services
{
    public partial class AdminService
    {
        /// <summary>
        /// Update filter expression of a layer
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLayerFilterExpresstion(int id, string filterExpression)
        {
            // Validation runs before anything is loaded or saved, so a rejected expression throws
            // and the row is left unchanged; a null or empty expression skips validation and is
            // saved as it is.
            ValidateFilterExpression(id, filterExpression);
            Hashtable hashTable = (Hashtable)FindActiveItemById("Layer", id);
            hashTable["FilterExpression"] = filterExpression;
            ContextPerRequest.GetCurrentSession().Save("Layer", hashTable);
            ContextPerRequest.GetCurrentSession().Flush();
        }

        /// <summary>
        ///     Validate filterExpression
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ValidateFilterExpression(int layerId, string filterExpression)
        {
            if (string.IsNullOrEmpty(filterExpression))
                return;
            // The layer's own configuration supplies the entity name and data-source session, so
            // the expression is tested against the layer's data and not against the metadata
            // session.
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId, false);
            var sessionManager = new SessionManager();
            ISession session = sessionManager.OpenSessionForLayer(layerConfig);
            ICriteria criteria = session.CreateCriteria(layerConfig.Name);
            // Expression.Sql adds the raw text to the WHERE clause. SetMaxResults(1) keeps the
            // test query to at most one row, and any database error is replaced by a
            // CustomException, which drops the original exception.
            criteria.Add(Expression.Sql(filterExpression));
            try
            {
                criteria.SetMaxResults(1);
                criteria.List();
            }
            catch (Exception)
            {
                throw new CustomException("Theres an error while setting FilterExpresion");
            }
        }

        /// <summary>
        ///  Update the extent of a layer, and reflect it into runtime
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateLayerExtent(int id, Envelope extent)
        {
            #region Save extent to database

            Hashtable hashtableLayer = (Hashtable)FindActiveItemById("Layer", id);
            // The extent passed in is kept unless all four bounds are zero, in which case
            // ComputeLayerExtent replaces it through the ref parameter.
            ComputeLayerExtent(id, ref extent);
            // The extent is stored as a two-point MultiPoint, lower corner first and upper corner
            // second; _hashtableToLayer reads it back by coordinate index 0 and 1.
            hashtableLayer["Extent"] = new MultiPoint(new NetTopologySuite.Geometries.Point[]
            {
                new Point(extent.xmin, extent.ymin),
                new Point(extent.xmax, extent.ymax)
            });

            ContextPerRequest.GetCurrentSession().Save("Layer", hashtableLayer);
            ContextPerRequest.GetCurrentSession().Flush();

            #endregion

            #region ReflectToRuntimeObject

            // The saved Hashtable is converted again and pushed to runtime config, and the layer's
            // owning service is re-read from metadata and pushed as well.
            Layer layer = _hashtableToLayer(hashtableLayer);
            MetaDataConfigHelper.UpdateLayer(layer);
            Hashtable hashtableService = (Hashtable)FindActiveItemById("Service", layer.ServiceId);
            MetaDataConfigHelper.UpdateService(hashtableAdapter.HashtableToObject<Service>(hashtableService));

            #endregion
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ComputeLayerExtent(int layerId, ref Envelope extent)
        {
            // Any nonzero bound counts as an extent the caller supplied. For example, (0,0,0,0)
            // triggers the computation, but (0,0,0,5) is kept as it is.
            if (extent.xmin != 0 || extent.xmax != 0 || extent.ymin != 0 || extent.ymax != 0)
                return;
            var sessionManager = new SessionManager();
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId, false);
            ISession session = sessionManager.OpenSessionForLayer(layerConfig);
            // Only the geometry column named by GeoField is projected, for the rows that
            // CreateLayerCriteria returns.
            var result = sessionManager.CreateLayerCriteria(layerConfig, session)
                .SetProjection(
                    Projections.ProjectionList().Add(Projections.Property(layerConfig.GeoField)))
                .List();
            // The session manager is disposed once the query results are in memory; the rest of
            // the method works only on the returned list.
            sessionManager.Dispose();

            // Every vertex of every geometry is flattened into one list. For example, a point
            // (2,5) and a line (1,1)-(4,3) give X values 2,1,4 and Y values 5,1,3, so the extent
            // becomes xmin 1, xmax 4, ymin 1, ymax 5.
            var coordinates = result.Cast<object>()
                .SelectMany(
                    obj => ((Geometry)obj).Coordinates)
                .ToList();
            var geoXs = coordinates.Select(c => c.X).ToList();
            var geoYs = coordinates.Select(c => c.Y).ToList();

            // When the layer has no geometries, the extent stays all zero and is saved that way.
            if (geoXs.Count > 0)
            {
                extent.xmin = geoXs.Min();
                extent.xmax = geoXs.Max();
            }

            if (geoYs.Count > 0)
            {
                extent.ymin = geoYs.Min();
                extent.ymax = geoYs.Max();
            }
        }

        /// <summary>
        /// List services of metaData
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Service> ListServices()
        {
            var services = new List<Service>();

            // The entity is queried by the name "Service", and ListAsync(...).Result blocks until
            // the query completes.
            var criteria = ContextPerRequest.GetCurrentSession().CreateCriteria(typeof(Service).Name);
            var results = criteria
                .Add(Restrictions.Eq("ActiveStatus", 0))
                .ListAsync<Hashtable>().Result;

            foreach (var item in results)
            {
                var service = hashtableAdapter.HashtableToObject<Service>(item);
                var wkid = item["SpatialReference"];
                // A missing or zero SpatialReference falls back to GlobalConstant.wkid_102100.
                service.SpatialReference = wkid == null || (int)wkid == 0
                    ? GlobalConstant.wkid_102100
                    : (int)wkid;
                services.Add(service);
            }

            var connectionList = connectionService.ListConnections();
            foreach (var service in services)
            {
                // Single throws if a service's ConnectionId matches no connection or more than
                // one, so every active service needs exactly one matching connection.
                service.Connection = connectionList.Single(c => c.Id == service.ConnectionId);
            }

            // The license service receives the finished list, with connections already attached,
            // before it is returned.
            licenseService.DisableRestrictedServices(services);
            return services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Layers()
        {
            // Returns the same list as ListLayers, typed as object.
            return ListLayers();
        }


        /// <summary>
        /// List layers and services of metaData
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Layer> ListLayers()
        {
            var layers = new List<Layer>();

            var results = ContextPerRequest.GetCurrentSession().CreateCriteria("Layer")
                .Add(Restrictions.Eq("ActiveStatus", 0))
                .List<Hashtable>();

            foreach (var item in results)
            {
                var layer = _hashtableToLayer(item);
                layers.Add(layer);
            }

            // Each call to ListLayers also runs the full ListServices, including its connection
            // lookup and license step, so EnableLayersWithinLimit can weigh the layers against the
            // services.
            var serviceList = ListServices();
            licenseService.EnableLayersWithinLimit(layers, serviceList);
            return layers;
        }


        /// <summary>
        /// Convert hashtable to view model
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Layer _hashtableToLayer(Hashtable hashtableLayer)
        {
            var layer = new Layer();
            // The shared metadata fields are mapped first and copied onto a new Layer, and then
            // the layer-specific keys are read one by one. The plain (int) and (bool) casts throw
            // if their key is null, so ServiceId, VisibleRange, IsEditable, HasAttachments and
            // IsSupportTime must always be present.
            var metaData = hashtableAdapter.HashtableToObject<MetaDataBase>(hashtableLayer);
            PropertyCopier.CopyProperties(layer, metaData);

            layer.ServiceId = (int)hashtableLayer["ServiceId"];
            layer.Drawing = (string)hashtableLayer["Drawing"];
            layer.RelationshipsJson = (string)hashtableLayer["RelationshipsJson"];
            layer.VisibleRange = (int)hashtableLayer["VisibleRange"];
            layer.IsEditable = (bool)hashtableLayer["IsEditable"];
            // GetBoolValue reads a missing or null flag as false.
            layer.IsODataEnabled = GetBoolValue(hashtableLayer, "IsODataEnabled");
            layer.IsOdkEnabled = GetBoolValue(hashtableLayer, "IsOdkEnabled");
            layer.IsVersioned = GetBoolValue(hashtableLayer, "IsVersioned");
            layer.SignalRIsAddEventEnabled = GetBoolValue(hashtableLayer,
                "SignalRIsAddEventEnabled");
            layer.SignalRIsUpdateEventEnabled = GetBoolValue(hashtableLayer,
                "SignalRIsUpdateEventEnabled");
            layer.SignalRIsDeleteEventEnabled = GetBoolValue(hashtableLayer,
                "SignalRIsDeleteEventEnabled");

            layer.PubNubIsAddEventEnabled = GetBoolValue(hashtableLayer, "PubNubIsAddEventEnabled");
            layer.PubNubIsUpdateEventEnabled = GetBoolValue(hashtableLayer,
                "PubNubIsUpdateEventEnabled");
            layer.PubNubIsDeleteEventEnabled = GetBoolValue(hashtableLayer,
                "PubNubIsDeleteEventEnabled");

            layer.AzureIsAddEventEnabled = GetBoolValue(hashtableLayer, "AzureIsAddEventEnabled");
            layer.AzureIsUpdateEventEnabled = GetBoolValue(hashtableLayer,
                "AzureIsUpdateEventEnabled");
            layer.AzureIsDeleteEventEnabled = GetBoolValue(hashtableLayer,
                "AzureIsDeleteEventEnabled");

            layer.HasAttachments = (bool) hashtableLayer["HasAttachments"];

            // Popup type and geometry type are stored as integers and converted to enums only when
            // present; otherwise the Layer keeps its default values.
            if (hashtableLayer["PopUpType"] != null)
                layer.PopupType = (PopupType) (int) (hashtableLayer["PopUpType"]);

            layer.IsSupportTime = (bool) hashtableLayer["IsSupportTime"];

            if (hashtableLayer["Type"] != null)
                layer.Type = (GeometryType) (int) hashtableLayer["Type"];

            // A null TimeFieldId becomes -1.
            layer.TimeFieldId = ((int?)hashtableLayer["TimeFieldId"]) ?? -1;

            layer.TableName = (string)hashtableLayer["TableName"];
            layer.XmlMapping = (string)hashtableLayer["XmlMapping"];
            layer.OdkForm = (string) hashtableLayer["OdkForm"];
            layer.FilterExpression = (string) hashtableLayer["FilterExpression"];

            // The scale and date bounds are set only when stored. MinDate and MaxDate unbox with
            // (float), so the stored values must be boxed floats.
            if(hashtableLayer["MinScale"] !=null)
                layer.MinScale = (int)hashtableLayer["MinScale"];
            if (hashtableLayer["MaxScale"] != null)
                layer.MaxScale = (int) hashtableLayer["MaxScale"];

            if (hashtableLayer["MinDate"] !=null)
                layer.MinDate = (float) hashtableLayer["MinDate"];
            if (hashtableLayer["MaxDate"] != null)
                layer.MaxDate = (float) hashtableLayer["MaxDate"];

            // Extent must be a MultiPoint with at least two coordinates, in the layout
            // UpdateLayerExtent writes.
            var geometry = (MultiPoint)hashtableLayer["Extent"];
            layer.Extent = new Envelope
            {
                xmin = geometry.Coordinates[0].X,
                ymin = geometry.Coordinates[0].Y,
                xmax = geometry.Coordinates[1].X,
                ymax = geometry.Coordinates[1].Y
            };

            return layer;
        }

        /// <summary>
        /// Convert object to boolean if not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool GetBoolValue(Hashtable hashtable, string key)
        {
            // The && short-circuit stops a null value from being unboxed to bool.
            return hashtable[key] != null && (bool) hashtable[key];
        }

        #region FolderContainer Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Folder InsertFolder(Folder folder)
        {
            // Duplicate names are checked against the in-memory host configuration, not against
            // the database.
            ValidateFolderName(folder);
            var hashtableFolder = CreateMetaDataHashtable(folder);
            var session = ContextPerRequest.GetCurrentSession();
            session.Save(typeof(Folder).Name, hashtableFolder);
            ContextPerRequest.GetCurrentSession().Flush();
            // The Id generated during Save is read back from the Hashtable after Flush, then the
            // folder is added to runtime config with that Id.
            folder.Id = (int) hashtableFolder["Id"];
            MetaDataConfigHelper.AddFolder(folder);
            return folder;
        }


        /// <summary>
        /// Names are compared with exact, case-sensitive equality. The check also matches the
        /// folder being updated, so UpdateFolder rejects any name that any folder holds already,
        /// including the folder's own current name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ValidateFolderName(Folder folder)
        {
            //Check if there is an existing folder with the given name
            if (Singleton.GetHostConfig().Folders.Any(item => item.Name == folder.Name))
                throw new CustomException("A folder with the given name:" + folder.Name + " already exists.");
        }

        #endregion


        #region Multi Origin Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OriginDomain InsertOriginDomain(OriginDomain originDomain)
        {
            // The new row holds only Name and an ActiveStatus of 0.
            var hashtableOriginDomain = CreateMetaDataHashtable(originDomain);
            ContextPerRequest.GetCurrentSession().Save("OriginDomain", hashtableOriginDomain);
            ContextPerRequest.GetCurrentSession().Flush();
            originDomain.Id = (int)hashtableOriginDomain["Id"];
            // After the new origin domain is stored, the Web API configuration is run again
            // through WebApiConfig.ChangeCors.
            GlobalConfiguration.Configure(WebApiConfig.ChangeCors);
            return originDomain;
        }

        #endregion

        /// <summary>
        /// An ActiveStatus of 0 is the value that ListServices and ListLayers filter on, so new
        /// items appear in those lists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Hashtable CreateMetaDataHashtable(MetaDataBase metaData)
        {
            return new Hashtable
            {
                { "Name", metaData.Name },
                { "ActiveStatus", 0 }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateLayerGeometryType(int id, GeometryType type)
        {
            #region Save Geometry Type to Database

            var hashtableLayer = (Hashtable)FindActiveItemById("Layer", id);
            // Only the stored Type changes here; unlike UpdateLayerExtent, the runtime layer
            // configuration is not refreshed.
            hashtableLayer["Type"] = type;
            ContextPerRequest.GetCurrentSession().Save("Layer", hashtableLayer);
            ContextPerRequest.GetCurrentSession().Flush();

            #endregion
        }

        #region FolderContainer Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Folder UpdateFolder(Folder folder)
        {
            ValidateFolderName(folder);
            var hashtableTable = (Hashtable)FindActiveItemById("Folder", folder.Id);
            hashtableTable["Name"] = folder.Name;
            ContextPerRequest.GetCurrentSession().Save(typeof(Folder).Name, hashtableTable);
            ContextPerRequest.GetCurrentSession().Flush();
            // The returned folder is rebuilt from the saved Hashtable, so it reflects the stored
            // row and not only the caller's object.
            folder = hashtableAdapter.HashtableToObject<Folder>(hashtableTable);
            MetaDataConfigHelper.UpdateFolder(folder);
            return folder;
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LayerEventSetting UpdateLayerEventSetting(LayerEventSetting layerSetting, PubNubSetting pubNubSetting, AzureSetting azureSetting)
        {
            // All nine event flags are overwritten from layerSetting on each call, so a flag the
            // caller leaves unset is saved as that value.
            var hashtableLayer = (Hashtable) FindActiveItemById("Layer", layerSetting.Id);

            //Set up Event Key Value Pair, so save it later
            hashtableLayer["SignalRIsAddEventEnabled"] = layerSetting.SignalRIsAddEventEnabled;
            hashtableLayer["SignalRIsUpdateEventEnabled"] = layerSetting.SignalRIsUpdateEventEnabled;
            hashtableLayer["SignalRIsDeleteEventEnabled"] = layerSetting.SignalRIsDeleteEventEnabled;

            hashtableLayer["PubNubIsAddEventEnabled"] = layerSetting.PubNubIsAddEventEnabled;
            hashtableLayer["PubNubIsUpdateEventEnabled"] = layerSetting.PubNubIsUpdateEventEnabled;
            hashtableLayer["PubNubIsDeleteEventEnabled"] = layerSetting.PubNubIsDeleteEventEnabled;

            hashtableLayer["AzureIsAddEventEnabled"] = layerSetting.AzureIsAddEventEnabled;
            hashtableLayer["AzureIsUpdateEventEnabled"] = layerSetting.AzureIsUpdateEventEnabled;
            hashtableLayer["AzureIsDeleteEventEnabled"] = layerSetting.AzureIsDeleteEventEnabled;

            ContextPerRequest.GetCurrentSession().Save("Layer", hashtableLayer);
            ContextPerRequest.GetCurrentSession().Flush();
            // The runtime layer is refreshed only after Flush has written the row.
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(hashtableLayer));

            //Global Publish Key and Subscripe Key Updaing
            if (pubNubSetting.PublishKey == null)
                pubNubSetting.PublishKey = string.Empty;
            if (pubNubSetting.SubscribeKey == null)
                pubNubSetting.SubscribeKey = string.Empty;
            // The PubNub keys are global settings, not per-layer ones, and null keys are stored as
            // empty strings.
            settingService.Set("PublishKey", pubNubSetting.PublishKey);
            settingService.Set("SubscribeKey", pubNubSetting.SubscribeKey);

            if (azureSetting.ConnectionString == null)
                azureSetting.ConnectionString = string.Empty;
            if (azureSetting.EventHubName == null)
                azureSetting.EventHubName = string.Empty;
            // The Azure values are normalized the same way, so these settings never hold null.
            settingService.Set("EventHubName", azureSetting.EventHubName);
            settingService.Set("ConnectionString", azureSetting.ConnectionString);

            // The caller's layerSetting is returned without being re-read from the saved row.
            return layerSetting;
        }
    }
}
