/*
 * Reads and updates catalog records for folders, origin domains, services and layers through the
 * current NHibernate session. Records are fetched by entity name as Hashtables, and entityMapper
 * or ToLayer turns them into models. Each write loads or builds a Hashtable, changes it, then
 * calls Save and Flush, and some writes then push the change to ServiceLayerHelpers or to the Web
 * API CORS setup. GetLayers calls GetServices, which attaches connections and lets serviceLinker
 * disable restricted services before layers are enabled within limits. Filter checks and empty
 * extents are worked out against the layer's own data store through a separate SessionProvider
 * session.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using App.Errors;
using CydeTia;
using CydeTia.Configs;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using DataSessions;
using IPoint = NetTopologySuite.Geometries.Point;
using Hosting;
using NetTopologySuite.Geometries;
using NHibernate;
using NHibernate.Criterion;
using PropertyCopying;
using ServiceLayerManagement;
using Envelope = CydeTia.Models.Envelope;

namespace Admin.Layers
{
    /// <summary>
    /// 数据库操作层.业务类
    /// </summary>
    internal partial class CatalogManager
    {
        /// <summary>
        /// Gets all the folders.
        /// </summary>
        /// <returns>All the folders</returns>
        internal List<Folder> GetFolders()
        {
            List<Folder> folders = new List<Folder>();
            // The criteria use the type's simple name as an entity name, so each row comes back as
            // a Hashtable, and rows with IsDeleted set to true are left out.
            foreach (var item in SessionHelper.CurrentSession().CreateCriteria(typeof(Folder).Name).Add(Restrictions.Eq("IsDeleted", false)).List<Hashtable>().ToList())
            {
                Folder folder = entityMapper.FromHashtable<Folder>(item);
                folders.Add(folder);
            }
            return folders;
        }
        /// <summary>
        /// Gets all the domain sites.
        /// </summary>
        /// <returns>All the domain sites</returns>
        internal List<OriginDomain> GetOriginDomains()
        {
            List<OriginDomain> originDomains = new List<OriginDomain>();
            // Same query pattern as GetFolders, so soft-deleted origin domains are left out.
            foreach (var item in SessionHelper.CurrentSession().CreateCriteria(typeof(OriginDomain).Name).Add(Restrictions.Eq("IsDeleted", false)).List<Hashtable>().ToList())
            {
                OriginDomain folder = entityMapper.FromHashtable<OriginDomain>(item);
                originDomains.Add(folder);
            }
            return originDomains;
        }
        /// <summary>
        /// Updates the table name by layer id.
        /// </summary>
        /// <param name="layerId">The layer id.</param>
        /// <param name="tableName">The table name.</param>
        internal void SetTableName(int layerId, string tableName)
        {
            // The table name lives in the layer row's Name column, which ToLayer later maps to
            // Layer.TableName.
            var hashtable = (Hashtable)FindRecord(typeof(Layer).Name, layerId);
            hashtable["Name"] = tableName;

            // Flush writes the change straight away instead of waiting for the session to end.
            SessionHelper.CurrentSession().Save(typeof(Layer).Name, hashtable);
            SessionHelper.CurrentSession().Flush();
        }
        /// <summary>
        /// Updates the condition by layer id.
        /// </summary>
        /// <param name="layerId">The layer id.</param>
        /// <param name="condition">The condition.</param>
        internal void SetFilterExpression(int layerId, string condition)
        {
            // Validation runs before the row is loaded, so a rejected condition leaves the stored
            // Condition as it was.
            ValidateFilterExpression(layerId, condition);

            var hashtable = (Hashtable)FindRecord(typeof(Layer).Name, layerId);
            hashtable["Condition"] = condition;

            SessionHelper.CurrentSession().Save(typeof(Layer).Name, hashtable);
            SessionHelper.CurrentSession().Flush();
        }
        /// <summary>
        /// Checks the condition against the layer's table.
        /// </summary>
        /// <param name="layerId">The layer id.</param>
        /// <param name="condition">The condition.</param>
        /// <exception cref="UnsupportedServerException">If the filter is wrong, changing the filter will fail.;condition is wrong</exception>
        private void ValidateFilterExpression(int layerId, string condition)
        {
            // A null or empty condition skips the check, so clearing a layer's filter is always
            // accepted here.
            if (string.IsNullOrEmpty(condition) == false)
            {

                LayerConfig layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
                ICriteria criteria = null;
                // The session is opened on the layer's data store, not the catalog, and queries
                // the entity named by layerConfig.Name.
                criteria = new SessionProvider().OpenCatalogSession(layerConfig).CreateCriteria(layerConfig.Name);
                
                // The condition is added as a raw SQL where-clause fragment.
                criteria.Add(Expression.Sql(condition));

                try
                {
                    // Fetching at most one row is enough to find out whether the SQL runs against
                    // the layer's table.
                    criteria.SetMaxResults(1);
                    criteria.List();
                }
                catch (UnsupportedServerException)
                {
                    throw new UnsupportedServerException("If the filter is wrong, changing the filter will fail.");
                }
            }
        }
        /// <summary>
        /// Updates the extent by layer id.
        /// </summary>
        /// <param name="layerId">The layer id.</param>
        /// <param name="extent">The extent.</param>
        internal void SetExtent(int layerId, Envelope extent)
        {
            var hashtable = (Hashtable)FindRecord(typeof(Layer).Name, layerId);

            // If the caller passes an all-zero envelope, ComputeExtent replaces it with bounds
            // computed from the layer's data.
            ComputeExtent(layerId, ref extent);

            // The extent is stored as a two-point MultiPoint, minimum corner first and maximum
            // corner second; ToLayer reads coordinates 0 and 1 back in that order.
            hashtable["Extent"] = new MultiPoint(new IPoint[] { new Point(extent.xmin, extent.ymin), new Point(extent.xmax, extent.ymax) });

            SessionHelper.CurrentSession().Save(typeof(Layer).Name, hashtable);
            SessionHelper.CurrentSession().Flush();

            // After the flush, the saved row is turned into a Layer and pushed to
            // ServiceLayerHelpers, and the owning service is reloaded and updated there as well.
            var layer = ToLayer(hashtable);
            ServiceLayerHelpers.UpdateLayer(layer);
            var service = (Hashtable)FindRecord(typeof(Service).Name, layer.ServiceId);
            ServiceLayerHelpers.UpdateService(entityMapper.FromHashtable<Service>(service));
        }

        private void ComputeExtent(int layerId, ref Envelope extent)
        {
            // An envelope of (0,0,0,0) counts as not set, and only then is it computed. If any one
            // member is non-zero, the extent is kept as given.
            if (extent.xmin == 0 && extent.xmax == 0 && extent.ymin == 0 && extent.ymax == 0)
            {
                var sessionProvider = new SessionProvider();
                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);

                var session = sessionProvider.OpenCatalogSession(layerConfig);

                //查询条件查询记录
                List<object> list = (List<object>)sessionProvider.CreateLayerCriteria(layerConfig, session)
                    .SetProjection(Projections.ProjectionList()
                        .Add(Projections.Property(layerConfig.GeoField)))
                    .List();
                // The provider is disposed only after List has materialized the results.
                sessionProvider.Dispose();

                var xList = new List<double>(); 
                var yList = new List<double>(); 

                // All vertices of every geometry are flattened. For example, a point (1,2) and a
                // line (3,0)-(5,4) give x values {1,3,5} and y values {2,0,4}, so xmin=1, xmax=5,
                // ymin=0 and ymax=4.
                var geoList = list.SelectMany(k => ((Geometry)k).Coordinates).ToList();

                xList = geoList.Select(k => k.X).ToList();
                yList = geoList.Select(k => k.Y).ToList();

                // When the layer has no coordinates, both guards fail and the all-zero envelope is
                // what SetExtent stores.
                if (xList.Count > 0)
                {
                    extent.xmin = xList.Min();
                    extent.xmax = xList.Max();
                }

                if (yList.Count > 0)
                {
                    extent.ymin = yList.Min();
                    extent.ymax = yList.Max();
                }
            }
        }

        /// <summary>
        /// Gets all services.
        /// </summary>
        /// <returns>All services</returns>
        internal List<Service> GetServices()
        {
            List<Service> services = new List<Service>();
            foreach (var item in SessionHelper.CurrentSession().CreateCriteria(typeof(Service).Name).Add(Restrictions.Eq("IsDeleted", false)).List<Hashtable>().ToList())
            {
                Service service = entityMapper.FromHashtable<Service>(item);
                services.Add(service);
            }

            //Connection
            var connection = configStore.LoadConnections();
            // Single throws when no loaded connection, or more than one, has the service's
            // ConnectionId.
            foreach (var service in services)
            {
                service.Connection = connection.Single(k => k.Id == service.ConnectionId);
            }

            // Restrictions are applied only after every service has its Connection attached.
            serviceLinker.DisableRestrictedServices(services);

            return services;
        }
        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <returns>The layers</returns>
        internal object GetLayersAsObject()
        {
            // Returns the same list as GetLayers, typed as object.
            return GetLayers();
        }
        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <returns>The layers</returns>
        internal List<Layer> GetLayers()
        {
            List<Layer> layers = new List<Layer>();
            // Layers are returned in ascending Id order, and soft-deleted rows are left out.
            foreach (var item in SessionHelper.CurrentSession().CreateCriteria(typeof(Layer).Name).Add(Restrictions.Eq("IsDeleted", false)).AddOrder(Order.Asc("Id")).List<Hashtable>().ToList())
            {
                Layer layer = ToLayer(item);
                layers.Add(layer);
            }

            //Services
            var services = GetServices();
            serviceLinker.EnableLayersWithinLimit(layers, services);

            return layers;
        }

        /// <summary>
        /// Gets the layer from hashtable.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>Layer</returns>
        public  Layer ToLayer(Hashtable source)
        {
            var layer = new Layer();
            // The shared metadata columns are mapped into a MetaDataBase first and copied onto the
            // new Layer. The layer-specific columns are then read one by one.
            var meteData = entityMapper.FromHashtable<MetaDataBase>(source);

            PropertyCopier.CopyProperties(layer, meteData);
            // These direct casts throw if the column is null or holds another type. Flags that may
            // be missing go through ReadFlag instead.
            layer.ServiceId = (int)source["ServiceId"];
            layer.Drawing = (string)source["Drawing"];
            layer.RelationshipsJson = (string) source["RelationshipsJson"];
            layer.VisibleRange = (int) source["VisibleRange"];
            layer.IsEditable = (bool) source["IsEditable"];

            layer.IsODataEnabled = ReadFlag(source, "IsODataEnabled");

            layer.SignalRIsAddEventEnabled = ReadFlag(source, "SignalRIsAddEventEnabled");
            layer.SignalRIsUpdateEventEnabled = ReadFlag(source, "SignalRIsUpdateEventEnabled");
            layer.SignalRIsDeleteEventEnabled = ReadFlag(source, "SignalRIsDeleteEventEnabled");

            layer.PubNubIsAddEventEnabled = ReadFlag(source, "PubNubIsAddEventEnabled");
            layer.PubNubIsUpdateEventEnabled = ReadFlag(source, "PubNubIsUpdateEventEnabled");
            layer.PubNubIsDeleteEventEnabled = ReadFlag(source, "PubNubIsDeleteEventEnabled");

            layer.AzureIsAddEventEnabled = ReadFlag(source, "AzureIsAddEventEnabled");
            layer.AzureIsUpdateEventEnabled = ReadFlag(source, "AzureIsUpdateEventEnabled");
            layer.AzureIsDeleteEventEnabled = ReadFlag(source, "AzureIsDeleteEventEnabled");

            layer.HasAttachments = (bool) source["HasAttachments"];


            // PopupType, Type, MinScale and MaxScale are set only when the column has a value;
            // otherwise the Layer keeps its default.
            if (source["PopupType"]!=null)
            {
                layer.PopupType = (PopupType) source["PopupType"];
            }
            layer.IsSupportTime = (bool)source["IsSupportTime"];

            if (source["Type"] != null)
            {
                layer.Type = (GeometryType)source["Type"];
            }
            // A null TimeFieldId becomes -1.
            layer.TimeFieldId = source["TimeFieldId"] != null ? (int) source["TimeFieldId"] : -1;
            layer.TableName = (string)source["Name"];
            layer.XmlMapping = (string)source["XmlMapping"];
            layer.FilterExpression = (string)source["Condition"];
            if (source["MinScale"]!=null)
            {
                layer.MinScale = (int) source["MinScale"];
            }
            if (source["MaxScale"] != null)
            {
                layer.MaxScale= (int)source["MaxScale"];
            }

            //extent
            var multiPoint = (MultiPoint) source["Extent"];
            layer.Extent = new Envelope { xmin = multiPoint.Coordinates[0].X, ymin = multiPoint.Coordinates[0].Y, xmax = multiPoint.Coordinates[1].X, ymax = multiPoint.Coordinates[1].Y };

            return layer;
        }
        /// <summary>
        /// Reads a flag that may be missing; a missing flag counts as false.
        /// </summary>
        /// <param name="ht"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private static bool ReadFlag(Hashtable ht, string key)
        {
            // A missing key gives null from the Hashtable and so false. A present value that isn't
            // a bool throws on the cast.
            return ht[key] != null && (bool)ht[key];
        }
        /// <summary>
        /// Inserts the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Folder</returns>
        internal Folder AddFolder(Folder folder)
        {
            // The name is checked against the folders in the host configuration, not against the
            // database rows.
            EnsureFolderNameUnique(folder);

            var hashtable = ToHashtable(folder);
            SessionHelper.CurrentSession().Save(typeof(Folder).Name, hashtable);
            SessionHelper.CurrentSession().Flush();

            // The new Id is read from the hashtable after Save has stored it there.
            folder.Id = (int)hashtable["Id"];

            // The folder is handed to ServiceLayerHelpers only once it has its database Id.
            ServiceLayerHelpers.AddFolderIfMissing(folder);
            
            return folder;
        }
        /// <summary>
        /// Checks that no folder has the same name.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <exception cref="UnsupportedServerException"></exception>
        private void EnsureFolderNameUnique(Folder folder)
        {
            // Names are compared with exact, case-sensitive string equality.
            if (HostConfigLoader.GetHostConfig().Folders.Any(f => f.Name == folder.Name))
            {
                throw new UnsupportedServerException(string.Format("\"{0}\" is already defined.", folder.Name));
            }
        }
        /// <summary>
        /// Inserts the domain site.
        /// </summary>
        /// <param name="originDomain">The originDomain.</param>
        /// <returns>OriginDomain</returns>
        internal OriginDomain AddOriginDomain(OriginDomain originDomain)
        {
            var hashtable = ToHashtable(originDomain);
            SessionHelper.CurrentSession().Save(typeof(OriginDomain).Name, hashtable);
            SessionHelper.CurrentSession().Flush();

            originDomain.Id = (int)hashtable["Id"];

            // Web API configuration is rerun with WebApiConfig.ChangeCors so the CORS setup is
            // rebuilt after the new origin is saved.
            GlobalConfiguration.Configure(WebApiConfig.ChangeCors);

            return originDomain;
        }
        /// <summary>
        /// copy model as hashtable
        /// </summary>
        /// <param name="metaDataBase"></param>
        /// <returns></returns>
        private Hashtable ToHashtable(MetaDataBase metaDataBase)
        {
            // Only Name and IsDeleted=false are copied. The Id is missing until Save assigns it,
            // and other model properties are not included.
            var hashtable = new Hashtable()
            {
                {"Name", metaDataBase.Name},
                {"IsDeleted", false}
            };

            return hashtable;
        }

        /// <summary>
        /// Updates the type by layer id.
        /// </summary>
        /// <param name="layerId">The layer id.</param>
        /// <param name="type">The type.</param>
        internal void SetGeometryType(int layerId, GeometryType type)
        {
            // Only the catalog row changes here; ServiceLayerHelpers is not updated.
            var hashtable = (Hashtable)FindRecord(typeof(Layer).Name, layerId);
            hashtable["Type"] = type;

            SessionHelper.CurrentSession().Save(typeof(Layer).Name, hashtable);
            SessionHelper.CurrentSession().Flush();
        }
        /// <summary>
        /// Updates the name by folder id.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Folder</returns>
        internal Folder UpdateFolder(Folder folder)
        {
            // The name check runs before the row is loaded, so a duplicate name leaves the stored
            // folder unchanged.
            EnsureFolderNameUnique(folder);

            var hashtable = (Hashtable)FindRecord(typeof(Folder).Name, folder.Id);
            hashtable["Name"] = folder.Name;

            SessionHelper.CurrentSession().Save(typeof(Folder).Name, hashtable);
            SessionHelper.CurrentSession().Flush();
            // The returned folder is rebuilt from the saved hashtable, so it holds the stored
            // columns rather than the caller's object.
            folder = entityMapper.FromHashtable<Folder>(hashtable);

            // The renamed folder is passed on to ServiceLayerHelpers after the database write.
            ServiceLayerHelpers.RenameFolder(folder);

            return folder;
        }
    }
}
