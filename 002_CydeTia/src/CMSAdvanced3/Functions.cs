/*
 * Static helpers that read and edit the in-memory host configuration: its folders, the service
 * configs inside them and each service's layer configs. Lookups either throw an HTTP 404 or return
 * null when nothing matches, and the layer lookups that return a layer to a caller also pass it
 * through a license check. The edit methods change the shared lists in place and keep list
 * positions, so a replaced service or layer stays where it was. ReprojectLayerFeatures is the one
 * path that writes to a data store: it reads every row of a layer through an NHibernate session,
 * rewrites the geometries and then recomputes the layer and service extents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using Admin.Layers;
using App.Errors;
using CydeTia.Configs;
using CydeTia.Models.AdminViewModels;
using FieldAdmin;
using Hosting;
using Licensing3;
using NetTopologySuite.Geometries;
using NHibernate;
using OSGeo.OSR;
using DataSessions;
using Localization;

namespace ServiceLayerManagement
{
    /// <summary>
    /// Every member reaches the configuration through HostConfigLoader (GetHostConfig or
    /// LoadHostConfig) and has no state of its own.
    /// </summary>
    internal static class ServiceLayerHelpers
    {
        /// <summary>
        /// Returns true when there is no config at all, or when the service does not allow
        /// anonymous access and the current request is not authenticated, so a missing service also
        /// counts as needing authentication.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static bool AuthNeeded(ServiceConfig config)
        {
            return null == config || (!config.IsAllowAnonymous && !HttpContext.Current.Request.IsAuthenticated);
        }

        /// <summary>
        /// UIId is the layer number within one service, so the service is resolved first (404 if
        /// missing), then the layer by UIId (404 if missing), and only a found layer reaches the
        /// license check.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static LayerConfig GetLayerConfig(string folder, string serviceName, string serverType, int id)
        {
            LayerConfig layerConfig = GetServiceConfig(folder, serviceName, serverType).LayerConfigs.FirstOrDefault(l => l.UIId == id);
            if (layerConfig == null)
                throw new HttpException(404, StringResources.Exception_LayerConfigNotFound);

            new LicenseGate().EnsureLayerEnabled(layerConfig);
            return layerConfig;
        }

        /// <summary>
        /// Searches layers across all services by exact, case-sensitive name and takes the first
        /// match. Unlike GetLayerConfig there is no 404, so the license check receives whatever
        /// FirstOrDefault gives, null included.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static LayerConfig FindLayerByName(string layerName)
        {
            LayerConfig layerConfig = HostConfigLoader.LoadHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).FirstOrDefault(l => l.Name == layerName);
            new LicenseGate().EnsureLayerEnabled(layerConfig);
            return layerConfig;
        }

        /// <summary>
        /// Single throws InvalidOperationException when no service, or more than one, has this Id.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static ServiceConfig GetServiceById(int serviceId)
        {
            return HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s => s.Id == serviceId);
        }

        /// <summary>
        /// Returns null when no layer has the Id. Distinct removes repeated entries first, but two
        /// distinct layers with the same Id still make SingleOrDefault throw.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static LayerConfig GetLayerConfigById(int id)
        {
            LayerConfig layerConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).Distinct().ToList()
                .SingleOrDefault(l => l.Id == id);

            return layerConfig;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static List<LayerConfig> GetAllLayers()
        {
            List<LayerConfig> list = HostConfigLoader.GetHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).Distinct().ToList();
            return list;
        }

        /// <summary>
        /// Throwing variant of FindServiceConfig, for callers that answer a web request with 404.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static ServiceConfig GetServiceConfig(string folder, string serviceName, string serverType)
        {
            ServiceConfig serviceConfig = FindServiceConfig(folder, serviceName, serverType);
            if (null == serviceConfig)
            {
                throw new HttpException(404, StringResources.Exception_ServiceConfigNotFound);
            }

            return serviceConfig;
        }

        /// <summary>
        /// Matching is case-insensitive on all three parts, and the service type is compared
        /// through its ToString text; for example "Parks", "trees", "mapserver" finds a service in
        /// folder "PARKS" named "Trees" whose type prints as "MapServer".
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static ServiceConfig FindServiceConfig(string folder, string serviceName, string serverType)
        {
            ServiceConfig serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.FirstOrDefault(s
                => s.Folder.ToLower() == folder.ToLower()
                   && s.Name.ToLower() == serviceName.ToLower()
                   && s.ServiceType.ToString().ToLower() == serverType.ToLower()
            );
            return serviceConfig;
        }

        /// <summary>
        /// Copies the new credentials onto every service whose connection Id matches. The cached
        /// decrypted password is cleared before the new user name and password are assigned.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void UpdateServiceConnections(Connection connection)
        {
            foreach (var serviceConfig in HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.Connection.Id == connection.Id).ToList())
            {
                serviceConfig.Connection.ClearDecryptedPassword();
                serviceConfig.Connection.UserName = connection.UserName;
                serviceConfig.Connection.Password = connection.Password;
            }
        }

        /// <summary>
        /// Reads every row of a database layer, transforms its coordinates from WGS84 to the Web
        /// Mercator projection, saves the rows and then recomputes extents. An empty layer returns
        /// before anything is written.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void ReprojectLayerFeatures(int databaseLayerId)
        {
            CoordinateTransformation coordinateTransformer = CoordinateTransformFactory.CreateTransform("wgs84", "wgs84googlemerc");

            LayerConfig layerConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs)
                .FirstOrDefault(l => l.Id == databaseLayerId);

            var sessionProvider = new SessionProvider();
            ISession session = sessionProvider.OpenCatalogSession(layerConfig);
            var query = sessionProvider.CreateLayerCriteria(layerConfig, session);
            var rows = query.List();

            if (rows.Count == 0)
                return;

            // The flag is set only from the first row: an X beyond ±180 or a Y beyond ±90 cannot
            // be a longitude/latitude pair. For example, (-8238310, 4970072) sets it, while
            // (-74.0, 40.7) leaves it false.
            bool reproject = false;
            var first = rows[0];
            var coordinates = GetCoordinates(layerConfig, first);
            if (coordinates.Length > 0)
            {
                if (Math.Abs(coordinates[0].X) > 180 || Math.Abs(coordinates[0].Y) > 90)
                    reproject = true;
            }

            foreach (var row in rows)
            {
                var coords = GetCoordinates(layerConfig, row);

                // Coordinates are transformed in place only while the flag is false. Either way,
                // the next statement tags every row's geometry with SRID 102100 before the row is
                // saved.
                if (!reproject)
                    ReprojectCoordinates(coords, coordinateTransformer);

                ((NetTopologySuite.Geometries.Geometry)((Hashtable)row)[layerConfig.GeoField]).SRID = 102100;

                session.SaveOrUpdate(layerConfig.Name, row);
            }

            // Changes are flushed before the provider is disposed, so the saved rows are written
            // while the session is still open.
            session.Flush();
            sessionProvider.Dispose();

            // the extents of the rows as now stored (Web Mercator), as a restart would work them out
            layerConfig.Extent.xmin = layerConfig.Extent.xmax = layerConfig.Extent.ymin = layerConfig.Extent.ymax = 0;
            // The extent is zeroed just above so the layer's extent is rebuilt from scratch; the
            // service extent is then recomputed from its layers.
            HostConfigLoader.InitialVia(layerConfig);
            ServiceConfig serviceConfig = GetServiceById(layerConfig.ServiceId);
            HostConfigLoader.InitializeExtent(ref serviceConfig);
        }

        /// <summary>
        /// Display field is the first field flagged IsDisplay, falling back to the Id field. The
        /// returned field list never holds the Id or geometry field; for example, fields [ID,
        /// Shape, Name*] with IdField "ID", GeoField "Shape" and Name flagged give DisplayField
        /// "Name" and Fields [Name].
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void SetLayerFields(int id, List<Field> fields)
        {
            LayerConfig layerConfig = GetLayerConfigById(id);

            //Update the display field in the config
            layerConfig.DisplayField = fields.FirstOrDefault(f => f.IsDisplay)?.Name;
            if (string.IsNullOrEmpty(layerConfig.DisplayField))
                layerConfig.DisplayField = layerConfig.IdField;

            //Update which fields are returned by the service
            layerConfig.Fields = fields.Where(f => f.Name != layerConfig.IdField && f.Name != layerConfig.GeoField).ToList();
        }

        /// <summary>
        /// Builds a one-entry breadcrumb such as {name "Parks", Folder, "/metadata/Parks"}.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static List<dynamic> GetFolderMetadata(int metadataId)
        {
            Folder folder = HostConfigLoader.GetHostConfig().Folders.FirstOrDefault(f => f.Id == metadataId);
            string path = $"/metadata/{folder.Name}";

            return new List<dynamic>
            {
                new {name = folder.Name, type = MetadataType.Folder, path}
            };
        }

        /// <summary>
        /// Builds the folder, service and layer breadcrumb for a layer; for folder "Parks", service
        /// "Trees" and layer UIId 2 the paths are "/metadata/Parks",
        /// "/metadata/Parks/Trees/{ServiceType}" and ".../2". Both Single calls throw if the Id is
        /// missing or appears under more than one service.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static List<dynamic> GetLayerMetadata(int layerId)
        {
            LayerConfig layerConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).Distinct().Single(l => l.Id == layerId);
            ServiceConfig serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s => s.LayerConfigs.Select(l => l.Id).Contains(layerId));
            string path = $"/metadata/{serviceConfig.Folder}";
            string path2 = $"{path}/{serviceConfig.Name}/{serviceConfig.ServiceType}";
            string path3 = $"{path2}/{layerConfig.UIId}";
            return new List<dynamic>
            {
                new {name = serviceConfig.Folder, type = MetadataType.Folder, path},
                new {name = serviceConfig.Name, type = MetadataType.Service, serviceConfig.ServiceType, path = path2},
                new {name = layerConfig.Name, type = MetadataType.Layer, path = path3}
            };
        }

        /// <summary>
        /// Same breadcrumb as GetLayerMetadata without the layer entry; an unknown service Id
        /// throws from GetServiceById.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static List<dynamic> GetServiceMetadata(int serviceId)
        {
            ServiceConfig serviceConfig = GetServiceById(serviceId);
            string path1 = $"/metadata/{serviceConfig.Folder}";
            string path2 = $"{path1}/{serviceConfig.Name}/{serviceConfig.ServiceType}";
            return new List<dynamic>
            {
                new { name = serviceConfig.Folder, type = MetadataType.Folder, path = path1 },
                new { name = serviceConfig.Name, type = MetadataType.Service, serviceConfig.ServiceType, path = path2 }
            };
        }

        /// <summary>
        /// Ids with no matching layer are skipped, and no Distinct is applied, so a layer listed
        /// under two services appears twice.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static List<LayerConfig> GetLayersByIds(List<int> layerIds)
        {
            return HostConfigLoader.GetHostConfig().ServiceConfigs.SelectMany(s => s.LayerConfigs).Where(l => layerIds.Contains(l.Id)).ToList();
        }

        /// <summary>
        /// Dispatches on the exact runtime type name, so only Point, Polygon and MultiPolygon are
        /// accepted; any other geometry type, including subclasses, throws.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static Coordinate[] GetCoordinates(LayerConfig layerConfig, object row)
        {
            Coordinate[] coordinates;
            object geometry = ((Hashtable)row)[layerConfig.GeoField];
            var geoType = geometry.GetType().ToString();
            switch (geoType)
            {
                case "NetTopologySuite.Geometries.Point":
                    coordinates = ((Point)geometry).Coordinates;
                    break;
                case "NetTopologySuite.Geometries.Polygon":
                    coordinates = ((Polygon)geometry).Coordinates;
                    break;
                case "NetTopologySuite.Geometries.MultiPolygon":
                    coordinates = ((MultiPolygon)geometry).Coordinates;
                    break;
                default:
                    throw new UnsupportedServerException("Should not be reached.");
            }

            return coordinates;
        }

        /// <summary>
        /// Each Coordinate object is mutated in place; only X and Y are passed to the transform,
        /// and Z is left as it was.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void ReprojectCoordinates(Coordinate[] coordinates, CoordinateTransformation coordinateTransformer)
        {
            foreach (Coordinate coordinate in coordinates)
            {
                double geoX = coordinate.X;
                double geoY = coordinate.Y;
                CoordinateTransformFactory.TransformPoint(ref geoX, ref geoY, coordinateTransformer, false);
                coordinate.X = geoX;
                coordinate.Y = geoY;
            }
        }

        /// <summary>
        /// Returns null when no folder has the Id.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static Folder GetFolderById(int folderId)
        {
            Folder folder = HostConfigLoader.GetHostConfig().Folders.FirstOrDefault(f => f.Id == folderId);
            return folder;
        }

        /// <summary>
        /// Services keep their folder name as a separate string alongside FolderId, so each service
        /// in the folder gets the new name too. Single throws if the folder Id is unknown.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void RenameFolder(Folder folder)
        {
            HostConfigLoader.GetHostConfig().Folders.Single(f => f.Id == folder.Id).Name = folder.Name;
            foreach (var serviceConfig in HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.FolderId == folder.Id).ToList())
            {
                serviceConfig.Folder = folder.Name;
            }
        }

        /// <summary>
        /// The old service is removed and the rebuilt one is inserted at the same index, so list
        /// order is kept. The rebuilt service reuses the old connection and layer configs. An
        /// unknown Id gives null and an index of -1, which makes RemoveAt throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void UpdateService(Service service)
        {
            var currentService = HostConfigLoader.LoadHostConfig().ServiceConfigs.SingleOrDefault(s => s.Id == service.Id);
            var index = HostConfigLoader.LoadHostConfig().ServiceConfigs.IndexOf(currentService);
            HostConfigLoader.LoadHostConfig().ServiceConfigs.RemoveAt(index);
            service.Connection = currentService.Connection;
            ServiceConfig serviceConfig = HostConfigLoader.BuildServiceConfig(currentService.LayerConfigs, service);
            HostConfigLoader.LoadHostConfig().ServiceConfigs.Insert(index, serviceConfig);
        }

        /// <summary>
        /// The replacement keeps the old layer's fields, Id field, geometry field, UIId and list
        /// position; only the settings carried by the Layer argument change.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void UpdateLayer(Layer layer)
        {
            ServiceConfig serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s => s.Id == layer.ServiceId);
            LayerConfig replaceLayerConfig = serviceConfig.LayerConfigs.Single(l => l.Id == layer.Id);
            var index = serviceConfig.LayerConfigs.IndexOf(replaceLayerConfig);
            LayerConfig newLayerConfig =
                HostConfigLoader.CreateLayerConfig(replaceLayerConfig.Fields, replaceLayerConfig.IdField, replaceLayerConfig.GeoField, layer);
            serviceConfig.LayerConfigs.RemoveAt(index);
            newLayerConfig.UIId = replaceLayerConfig.UIId;
            serviceConfig.LayerConfigs.Insert(index, newLayerConfig);
        }

        /// <summary>
        /// Single throws unless exactly one service holds a layer with this Id, and again unless
        /// that service holds exactly one such layer.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void DeleteLayer(int id)
        {
            ServiceConfig serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s
                => s.LayerConfigs.Select(l => l.Id).Contains(id));
            LayerConfig layerConfig = serviceConfig.LayerConfigs.Single(l => l.Id == id);
            var index = serviceConfig.LayerConfigs.IndexOf(layerConfig);
            serviceConfig.LayerConfigs.RemoveAt(index);
        }

        /// <summary>
        /// An unknown Id leads to IndexOf returning -1, and RemoveAt then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void DeleteService(int id)
        {
            ServiceConfig serviceConfig = HostConfigLoader.LoadHostConfig().ServiceConfigs.SingleOrDefault(s => s.Id == id);
            var index = HostConfigLoader.LoadHostConfig().ServiceConfigs.IndexOf(serviceConfig);
            HostConfigLoader.LoadHostConfig().ServiceConfigs.RemoveAt(index);
        }

        /// <summary>
        /// The folder is removed first and then every service in it. ToList takes a snapshot,
        /// because removing items from ServiceConfigs while enumerating it directly would throw
        /// InvalidOperationException.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void DeleteFolder(int id)
        {
            Folder folder = HostConfigLoader.GetHostConfig().Folders.Single(f => f.Id == id);

            HostConfigLoader.GetHostConfig().Folders.Remove(folder);
            foreach (var serviceConfig in HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.FolderId == id).ToList())
            {
                HostConfigLoader.GetHostConfig().ServiceConfigs.Remove(serviceConfig);
            }
        }

        /// <summary>
        /// Existence is decided by Id only, so a folder with a known Id but a different name is
        /// ignored rather than renamed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void AddFolderIfMissing(Folder folder)
        {
            List<Folder> folders = HostConfigLoader.GetHostConfig().Folders;
            var exists = folders.Any(f => f.Id == folder.Id);
            if (!exists)
                folders.Add(folder);
        }

        /// <summary>
        /// The new service starts with an empty layer list. It is built before the existence check,
        /// so the build runs even when the Id already exists and the result is discarded.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void AddServiceIfMissing(Service service)
        {
            ServiceConfig serviceConfigToAdd = HostConfigLoader.BuildServiceConfig(new List<LayerConfig>(), service);
            List<ServiceConfig> serviceConfigs = HostConfigLoader.LoadHostConfig().ServiceConfigs;
            var exists = serviceConfigs.Any(s => s.Id == service.Id);
            if (!exists)
                serviceConfigs.Add(serviceConfigToAdd);
        }

        /// <summary>
        /// The new layer's UIId is the service's layer count before adding; with three layers it
        /// gets UIId 3. A duplicate layer Id is not added, but the service extent is recomputed in
        /// either case.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void AddLayerToService(CatalogManager connection, Layer layer)
        {
            ServiceConfig serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s => s.Id == layer.ServiceId);

            LayerConfig layerConfigToAdd = HostConfigLoader.BuildLayerConfig(connection, new FieldManager(), layer, new List<Field>());
            layerConfigToAdd.UIId = serviceConfig.LayerConfigs.Count;
            var exists = serviceConfig.LayerConfigs.Any(l => l.Id == layer.Id);
            if (!exists)
                serviceConfig.LayerConfigs.Add(layerConfigToAdd);
            HostConfigLoader.InitializeExtent(ref serviceConfig);
        }
    }
}
