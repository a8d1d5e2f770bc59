/*
 * Reads and edits the in-memory host configuration that Singleton holds, which is made of folders,
 * service configs and the layer configs inside each service. Lookups match on ids, or on folder,
 * service name and service type together. They skip stopped services unless the caller asks for
 * them, and they turn a miss into an HTTP 404 where a hit is required. Edits change that
 * configuration in place: a replaced service or layer goes back at its old list position, and
 * folder renames and deletes are passed on to every service that holds the folder id.
 * ReprojectLayerData loads a layer's stored features through SessionManager and writes them back
 * with transformed geometry. The one-line members at the end forward to the methods above under
 * other names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using CydeTia.Services;
using DataAccess;
using GeometryCore.Mapping;
using NHibernate;
using BreadcrumbItem = System.Tuple<string, CydeTia.Models.AdminViewModels.MetadataType, string>;
using ServiceBreadcrumbItem = System.Tuple<string, CydeTia.Models.AdminViewModels.MetadataType, CydeTia.Models.AdminViewModels.ServiceType, string, bool>;
using LayerBreadcrumbItem = System.Tuple<string, CydeTia.Models.AdminViewModels.MetadataType, string, bool>;
using OSGeo.OSR;

namespace CydeTia.Helpers
{
    public static class MetaDataConfigHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsServiceUnauthorized(ServiceConfig serviceConfig)
        {
            // Returns true when no config was passed in, or when the service refuses anonymous
            // access and the current HTTP request is not authenticated; a service that allows
            // anonymous access is open to every request.
            return (serviceConfig == null) || (!serviceConfig.IsAllowAnonymous && !HttpContext.Current.Request.IsAuthenticated);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LayerConfig FindLayer(string folder, string serviceName, string serverType, int id)
        {
            var serviceConfig = GetServerConfig(folder, serviceName, serverType);

            if (serviceConfig == null)
                throw new HttpException(404, "Server config not found");

            // Layers are matched here on UIId, the position-based number used in layer URLs, not
            // on the database Id.
            var layerConfig = serviceConfig.LayerConfigs.FirstOrDefault(l => l.UIId == id);

            if (layerConfig == null)
                throw new HttpException(404, "Layer not found");


            // The license check runs only after the layer has been found, so an unknown id gives
            // the 404 above rather than a license error.
            new LicenseService().ValidateLayerEnabled(layerConfig);

            return layerConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LayerConfig FindLayerByName(string layerName)
        {
            // Searches GetFullHostConfig rather than GetHostConfig and takes the first layer
            // across all services with that exact, case-sensitive name; stopped services are not
            // excluded here.
            var layerConfig = Singleton.GetFullHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).FirstOrDefault(l => l.Name == layerName);

            new LicenseService().ValidateLayerEnabled(layerConfig);

            return layerConfig;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ServiceConfig FindServerConfig(int serviceId, bool includeStopped = false)
        {
            // The Id filter runs first and the stopped filter second, so with includeStopped false
            // a service that exists but is stopped gives the same 404 as a missing one.
            var serviceConfigs = Singleton.GetHostConfig().ServiceConfigs.Where(s => s.Id == serviceId);


            var serviceConfig = (includeStopped ?
                                                    serviceConfigs.FirstOrDefault() :
                                                    serviceConfigs.Where(s => !s.IsStopped).FirstOrDefault());

            if (serviceConfig == null)
                throw new HttpException(404, "Server config not found");

            return serviceConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LayerConfig FindLayerById(int id, bool includeStopped = false)
        {
            var serviceConfigs = Singleton.GetHostConfig().ServiceConfigs;

            if (!includeStopped)
                serviceConfigs = serviceConfigs.Where(s => !s.IsStopped).ToList();

            // Distinct counts a layer object reached through more than one service only once;
            // SingleOrDefault then gives null when no layer has the id and throws when two
            // different layers share it.
            var layerConfigs = serviceConfigs.SelectMany(s => s.LayerConfigs).Distinct().ToList();
            var layerConfig = layerConfigs.SingleOrDefault(l => l.Id == id);
            return layerConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<LayerConfig> AllLayer()
        {
            var serviceConfigs = Singleton.GetHostConfig().ServiceConfigs;
            // Unlike the default of FindLayerById, this includes layers of stopped services.
            var layerConfigs = serviceConfigs.SelectMany(s => s.LayerConfigs).Distinct();

            return layerConfigs.ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<LayerConfig> AllLayerEnabledOdk()
        {
            var serviceConfigs = Singleton.GetHostConfig().ServiceConfigs;
            // Only FeatureServer services contribute, and only their layers flagged IsOdkEnabled;
            // stopped services are not filtered out.
            var layerConfigs = serviceConfigs.Where(s => s.ServiceType == ServiceType.FeatureServer).SelectMany(l => l.LayerConfigs).Where(l => l.IsOdkEnabled);

            return layerConfigs.ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ServiceConfig GetServerConfig(string folder, string serviceName, string serverType)
        {
            var serviceConfig = GetServerConfigOrDefault(folder, serviceName, serverType);
            if (serviceConfig == null)
                throw new HttpException(404, "Server config not found");

            return serviceConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ServiceConfig GetServerConfigOrDefault(string folder, string serviceName, string serverType)
        {
            // All three parts compare case-insensitively through ToLower, the type by its enum
            // name, so "featureserver" matches ServiceType.FeatureServer; stopped services never
            // match.
            return
            Singleton.GetHostConfig().ServiceConfigs.FirstOrDefault(s => s.Folder.ToLower() == folder.ToLower()
                            && s.Name.ToLower() == serviceName.ToLower()
                            && s.ServiceType.ToString().ToLower() == serverType.ToLower()
                            && !s.IsStopped);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateServiceConnections(Connection connection)
        {

            // Every service whose connection has the same Id gets the new credentials; ToList
            // takes a snapshot of the matches before the loop writes to them.
            foreach (var serviceConfig in Singleton.GetHostConfig().ServiceConfigs.Where(s => s.Connection.Id == connection.Id).ToList())
            {
                serviceConfig.Connection.ClearDecryptedPassword();
                serviceConfig.Connection.UserName = connection.UserName;
                serviceConfig.Connection.Password = connection.Password;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReprojectLayerData(int layerId, int initialEpsgCode)
        {
            // Get configs
            var layerConfig = FindLayerById(layerId, true);

            // Both lookups pass true so that a layer under a stopped service can still be
            // reprojected.
            var serviceConfig = FindServerConfig(layerConfig.ServiceId, true);

            CoordinateTransformation trans = null;

            // Set only when the target code is 4326, then passed through to ReprojectGeometry.
            var epsg4326 = false;

            using (var sessionManager = new SessionManager())
            {
                var session = sessionManager.OpenSessionForLayer(layerConfig);
                // Loads every feature of the layer; each one is a Hashtable keyed by field name,
                // and the geometry sits under GeoField.
                var features = sessionManager.CreateLayerCriteria(layerConfig, session).List();

                GeometryModel.GeometryTransformer transformer = null;

                // An empty layer returns here, before any write or Flush.
                if (features.Count == 0) return;
                // The transformation and handler are built once, from the first feature's SRID and
                // geometry, and reused for every feature in the loop.
                var geometry = (NetTopologySuite.Geometries.Geometry)((Hashtable)features[0])[layerConfig.GeoField];
                var SRID_IN = geometry.SRID;

                // When the stored SRID already equals initialEpsgCode, transformer stays null and
                // each geometry is written back unchanged.
                if (SRID_IN != initialEpsgCode)
                {
                    trans = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[SRID_IN], Singleton.Lookup[initialEpsgCode]);

                    if (initialEpsgCode == 4326)
                        epsg4326 = true;

                    // The handler is chosen by the first feature's geometry type.
                    transformer = GeometryTypeMapper.GetHandlerForGeometry(geometry);
                }

                // Enumerate results
                foreach (var feature in features)
                {
                    var geometry1 = (NetTopologySuite.Geometries.Geometry)((Hashtable)feature)[layerConfig.GeoField];

                    if (transformer != null)
                        geometry1 = transformer.ReprojectGeometry(geometry1, serviceConfig.SpatialReference, trans, epsg4326);

                    ((Hashtable)feature)[layerConfig.GeoField] = geometry1;

                    // The entity name passed to NHibernate is the layer name, matching how the
                    // features were loaded.
                    session.SaveOrUpdate(layerConfig.Name, feature);
                }

                // Pending updates from the loop are sent to the database here, after every feature
                // has been processed.
                session.Flush();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateLayerFields(int id, List<Field> fields)
        {
            // This lookup leaves out layers whose service is stopped.
            var layerConfig = FindLayerById(id);
            // The first field flagged IsDisplay becomes the display field; if none is flagged, the
            // id field is used instead.
            layerConfig.DisplayField = fields.FirstOrDefault(f => f.IsDisplay)?.Name;

            if (string.IsNullOrEmpty(layerConfig.DisplayField))
                layerConfig.DisplayField = layerConfig.IdField;

            // Id and geometry columns are kept in IdField and GeoField, so they are dropped from
            // Fields; for example, fields id, geom and name with IdField id and GeoField geom
            // leave Fields as [name].
            layerConfig.Fields = fields.Where(f => f.Name != layerConfig.IdField && f.Name != layerConfig.GeoField).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> GetFolderBreadcrumb(int metadataId)
        {
            var folderConfig = Singleton.GetHostConfig().Folders.FirstOrDefault(f => f.Id == metadataId);
            // Folder URLs are "/" plus the folder name; the service and layer URLs below extend
            // this path.
            var folderUrl = "/" + folderConfig.Name;

            return new List<object>
            {
                new BreadcrumbItem(folderConfig.Name, MetadataType.Folder, folderUrl),
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> GetLayerBreadcrumb(int layerId)
        {
            var layerConfig = AllLayer().Single(l => l.Id == layerId);
            // Single throws unless exactly one service lists the layer id.
            var serviceConfig = Singleton.GetHostConfig().ServiceConfigs.Single(s => s.LayerConfigs.Select(l => l.Id).Contains(layerId));
            var folderUrl = "/" + serviceConfig.Folder;
            var serviceUrl = folderUrl + "/" + serviceConfig.Name + "/" + serviceConfig.ServiceType.ToString();
            // For example, folder Base, service Roads of type FeatureServer and UIId 2 give
            // "/Base/Roads/FeatureServer/2".
            var layerUrl = string.Format("{0}/{1}", serviceUrl, layerConfig.UIId);

            return new List<object>
            {
                new BreadcrumbItem(serviceConfig.Folder, MetadataType.Folder, folderUrl),
                new ServiceBreadcrumbItem(serviceConfig.Name, MetadataType.Service, serviceConfig.ServiceType, serviceUrl, serviceConfig.IsStopped),
                new LayerBreadcrumbItem(layerConfig.Name, MetadataType.Layer, layerUrl, serviceConfig.IsStopped)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<object> GetServiceBreadcrumb(int serviceId)
        {
            // Passes true so that stopped services also get a breadcrumb; the stopped state
            // travels in the service item.
            var serviceConfig = FindServerConfig(serviceId, true);

            var folderUrl = "/" + serviceConfig.Folder;
            var serviceUrl = folderUrl + "/" + serviceConfig.Name + "/" + serviceConfig.ServiceType.ToString();

            return new List<object>
            {
                new BreadcrumbItem(serviceConfig.Folder, MetadataType.Folder, folderUrl),
                new ServiceBreadcrumbItem(serviceConfig.Name, MetadataType.Service, serviceConfig.ServiceType, serviceUrl, serviceConfig.IsStopped)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<LayerConfig> GetLayersByIds(List<int> layerIds)
        {
            // Layers of stopped services are included, results follow configuration order rather
            // than the order of layerIds, and ids with no match are skipped.
            return Singleton.GetHostConfig().ServiceConfigs.SelectMany(l => l.LayerConfigs).Where(l => layerIds.Contains(l.Id)).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Folder FindFolder(int folderId)
        {
            var folderConfig = Singleton.GetHostConfig().Folders.FirstOrDefault(f => f.Id == folderId);
            return folderConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateFolder(Folder folder)
        {
            // Single throws on an unknown folder id before any service is touched.
            Singleton.GetHostConfig().Folders.Single(f => f.Id == folder.Id).Name = folder.Name;
            // Services keep their own copy of the folder name next to FolderId, so a rename must
            // be written into each one.
            foreach (var serviceConfig in Singleton.GetHostConfig().ServiceConfigs.Where(s => s.FolderId == folder.Id).ToList())
            {
                serviceConfig.Folder = folder.Name;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateService(Service service)
        {
            var oldServiceConfig = Singleton.GetFullHostConfig().ServiceConfigs.SingleOrDefault(s => s.Id == service.Id);
            // The new config goes back at the same index, so the service keeps its place in the
            // list.
            var index = Singleton.GetFullHostConfig().ServiceConfigs.IndexOf(oldServiceConfig);
            Singleton.GetFullHostConfig().ServiceConfigs.RemoveAt(index);
            // The incoming Connection is replaced by the stored one, and the stored layer configs
            // are carried into the rebuilt config.
            service.Connection = oldServiceConfig.Connection;
            var serviceConfig = Singleton.CreateServiceConfig(oldServiceConfig.LayerConfigs, service);
            Singleton.GetFullHostConfig().ServiceConfigs.Insert(index, serviceConfig);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateLayer(Layer layer)
        {
            var serviceConfig = Singleton.GetHostConfig().ServiceConfigs.Single(s => s.Id == layer.ServiceId);
            var oldLayerConfig = serviceConfig.LayerConfigs.Single(l => l.Id == layer.Id);
            var index = serviceConfig.LayerConfigs.IndexOf(oldLayerConfig);

            // Rebuilt from the edited layer while keeping the stored Fields, IdField and GeoField.
            var newLayerConfig = Singleton.ToLayerConfig(oldLayerConfig.Fields, oldLayerConfig.IdField, oldLayerConfig.GeoField, layer);
            serviceConfig.LayerConfigs.RemoveAt(index);

            // Copying UIId keeps the layer's URL position unchanged after the replacement.
            newLayerConfig.UIId = oldLayerConfig.UIId;
            serviceConfig.LayerConfigs.Insert(index, newLayerConfig);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveLayer(int id)
        {
            var serviceConfig = Singleton.GetHostConfig().ServiceConfigs.Single(s => s.LayerConfigs.Select(l => l.Id).Contains(id));
            var layerConfig = serviceConfig.LayerConfigs.Single(l => l.Id == id);
            var index = serviceConfig.LayerConfigs.IndexOf(layerConfig);

            serviceConfig.LayerConfigs.RemoveAt(index);

            // UIIds are renumbered to match list positions; for example, removing the layer at
            // UIId 1 from UIIds 0, 1, 2 leaves the remaining two layers as 0 and 1.
            foreach (var l in serviceConfig.LayerConfigs)
            {
                l.UIId = serviceConfig.LayerConfigs.IndexOf(l);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteService(int id)
        {
            // Uses GetFullHostConfig, the same collection that UpdateService and CreateService
            // work on.
            var oldServiceConfig = Singleton.GetFullHostConfig().ServiceConfigs.SingleOrDefault(s => s.Id == id);
            var index = Singleton.GetFullHostConfig().ServiceConfigs.IndexOf(oldServiceConfig);
            Singleton.GetFullHostConfig().ServiceConfigs.RemoveAt(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DeleteFolder(int id)
        {
            var folderConfig = Singleton.GetHostConfig().Folders.Single(f => f.Id == id);
            Singleton.GetHostConfig().Folders.Remove(folderConfig);

            // Removing a folder also removes every service whose FolderId matches it; ToList takes
            // a snapshot so that Remove can change the collection during the loop.
            foreach (var serviceConfig in Singleton.GetHostConfig().ServiceConfigs.Where(s => s.FolderId == id).ToList())
            {
                Singleton.GetHostConfig().ServiceConfigs.Remove(serviceConfig);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddFolder(Folder folder)
        {
            var second = Singleton.GetHostConfig().Folders;
            // A folder whose id is already present is ignored without any error.
            if (!second.Any(f => f.Id == folder.Id))
            {
                second.Add(folder);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CreateService(Service service)
        {
            // The config is built with an empty layer list even when the id already exists; in
            // that case it is then discarded by the check below.
            var serviceConfig = Singleton.CreateServiceConfig(new List<LayerConfig>(), service);

            var second = Singleton.GetFullHostConfig().ServiceConfigs;
            if (!second.Any(s => s.Id == service.Id))
            {
                second.Add(serviceConfig);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLayer(AdminService adminService, Layer layer)
        {
            var serviceConfig = Singleton.GetHostConfig().ServiceConfigs.Single(s => s.Id == layer.ServiceId);
            var config = Singleton.ToLayerConfigAtFirstTime(adminService, new FieldService(), layer, new List<Field>());
            // The new layer's UIId is the current layer count, which is its position once
            // appended; with three layers it gets 3.
            config.UIId = serviceConfig.LayerConfigs.Count();

            var second = serviceConfig.LayerConfigs;
            // A layer whose id already exists in this service is not added again.
            if (!second.Any(l => l.Id == layer.Id))
            {
                second.Add(config);
            }
        }

        // The names the 002 copies of the older services (AdminService, ConnectionService, RendererService, ...) give these members.
        internal static ServiceConfig FindServerCongfig(int serviceId, bool includeStopped = false) => FindServerConfig(serviceId, includeStopped);
        internal static ServiceConfig GetServerCongfig(string folder, string serviceName, string serverType) => GetServerConfig(folder, serviceName, serverType);
        internal static List<LayerConfig> GetLayers(List<int> layerIds) => GetLayersByIds(layerIds);
        internal static void UpdateConnection(Connection connection) => UpdateServiceConnections(connection);
        /// <summary>
        /// These Update, Insert and Remove overloads are chosen by argument type and forward as
        /// they are, with no added checks.
        /// </summary>
        internal static void Update(Folder folder) => UpdateFolder(folder);
        internal static void Update(Service service) => UpdateService(service);
        internal static void Update(Layer layer) => UpdateLayer(layer);
        internal static void Insert(Folder folder) => AddFolder(folder);
        internal static void Insert(Service service) => CreateService(service);
        internal static void Insert(AdminService adminService, Layer layer) => AddLayer(adminService, layer);
        internal static void RemoveFolder(int id) => DeleteFolder(id);
        internal static void RemoveService(int id) => DeleteService(id);

        // A layer made from a database table: its data brought into its service's spatial reference (as the other
        // AdminService version does after CreateLayer with ReprojectLayerData).
        internal static void CheckAndUpdateSpatialReference(int layerId) => ReprojectLayerData(layerId, FindServerConfig(FindLayerById(layerId, true).ServiceId, true).SpatialReference);
    }
}
