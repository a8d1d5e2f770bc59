/*
 * Builds the host configuration of folders and services with their layer settings, caches it in
 * static fields, and then filters it for each request by the caller's authentication and claims.
 * LoadHostConfig pulls folders, services, layers, connections and fields through the admin
 * loaders. It turns each layer into a LayerConfig, taking field schemas from an XML cache file
 * when none are stored. It then fills each layer's geometry type, drawing info and extent by
 * querying the layer's data through NHibernate. ResetHostConfig closes the session factories and
 * empties the cache, so the next GetHostConfig call rebuilds everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using System.Security.Claims;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using FieldType = CydeTia.Models.Field.FieldType;
using Envelope = CydeTia.Models.Envelope;
using System.Threading;
using System.Web.Helpers;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using NHibernate;
using NHibernate.Criterion;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Configuration;
using DataAccess;
using TypeMapping;
using AdminDataLoader = Admin.Layers.CatalogManager;
using FieldLoader = FieldAdmin.FieldManager;
using ConnectionLoader = ConnectionAdmin.ConnectionManager2;
using CriteriaSession = DataSessions.SessionProvider;
using GeometryTypeMapper = CydeTia.Helpers.GeometryHandler.HandlerHelper;
using SqlTypeResolver = TypeMapping.FieldTypeMapper;
using esriGeometryType = CydeTia.GlobalConstant;

namespace HostConfigLoading
{
    internal sealed class HostConfigProvider
    {	
		/// <summary>
		/// Filled on the first LoadPageNames call. ResetHostConfig does not clear it, so it keeps
		/// its first contents for the life of the process.
		/// </summary>
		private static Dictionary<int, string> folders;
		private static ISessionFactory sf;
		private static readonly HostConfigProvider instance = new HostConfigProvider();
		/// <summary>
		/// Starts empty, so the first LoadHostConfig call sees zero counts and builds the
		/// configuration.
		/// </summary>
		private static HostConfig _config = new HostConfig();

        /// <summary>
        /// Reads every Folder row once and maps Id to Name; later calls return the same dictionary.
        /// Each row is cast to Hashtable, so the entity must come back as a map, and a duplicate Id
        /// makes Add throw.
        /// </summary>
        public static Dictionary<int, string> LoadPageNames()
        {
	        if (folders == null)
	        {
				folders = new Dictionary<int, string>();

		        IList fs = CydeTia.Sessions.SessionHelper.CurrentSession()
			        .CreateCriteria("CydeTia.Models.AdminViewModels.Folder")
			        .List();


				foreach (Hashtable f in fs)
			        folders.Add((int)f["Id"], (string)f["Name"]);

	        }

			return folders;
        }

	    public static ISessionFactory GetSessionFactory()
	    {
		    return sf;
	    }

	    public static void SetSessionFactory(ISessionFactory value)
	    {
		    sf = value;
	    }

	    /// <summary>
	    /// Builds the factory only when none is stored. It overrides the command timeout, replaces
	    /// the connection string, and registers every *.xml mapping file found in the Mappings
	    /// folder under the application root.
	    /// </summary>
	    public static ISessionFactory CreateSessionFactory()
        {
            if (GetSessionFactory() == null)
            {
				NHibernate.Cfg.Configuration cfg = new NHibernate.Cfg.Configuration().Configure();

                cfg.SetProperty("command_timeout", 1000.ToString());

                SqlConnectionStringBuilder cb = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["CydeTiaDb"].ConnectionString);

                // Only server, catalog, user id and password are copied from the configured
                // string; any other settings in it are not passed on.
                string connectionString = string.Format(@"Data Source={0};Initial Catalog={1};uid={2};password={3}", cb.DataSource, cb.InitialCatalog, cb.UserID, cb.Password);
                cfg.SetProperty("connection.connection_string", connectionString);

                DirectoryInfo d = new DirectoryInfo(string.Format(@"{0}Mappings", HttpRuntime.AppDomainAppPath));

                foreach (string fileName in d.GetFiles("*.xml").Select(f => f.FullName).ToList())
                {
                    cfg.AddXmlFile(fileName);
                }

                SetSessionFactory(cfg.BuildSessionFactory());
            }
            return GetSessionFactory();
        }

		private HostConfigProvider()
		{
		}

	    public static HostConfigProvider Instance
	    {
		    get { return instance; }
	    }

        internal static HostConfig GetHostConfig()
        {
	        // Must run before AuthorizeService, which filters whatever _config holds at that
	        // moment.
	        LoadHostConfig();
	        return AuthorizeService();
        }

		public static HostConfig LoadHostConfig()
        {
	        // Rebuilds when either list is empty. For example, a database with services but no
	        // folders is reloaded on every call.
	        if (_config.ServiceConfigs.Count == 0 || _config.Folders.Count == 0)
	        {

		        List<ServiceConfig> serviceConfigs = new List<ServiceConfig>();

		        AdminDataLoader loader = new AdminDataLoader();

		        FieldLoader fi = new FieldLoader();

		        ConnectionLoader cr = new ConnectionLoader();

		        List<Folder> folders = loader.GetFolders();

		        List<Service> services = loader.GetServices();

		        List<Layer> layers = loader.GetLayers();

		        List<Connection> connections = cr.LoadConnections();

		        List<Field> fields = fi.LoadFields(true);

		        List<LayerConfig> layerConfigs = GetLayersConfig(layers, fields, loader);

		        _config.Folders = folders;

		        foreach (Service service in services)
		        {
			        List<LayerConfig> configs = layerConfigs.Where(l => l.ServiceId == service.Id).ToList();

			        // UIId is the layer's position within its own service, starting at 0. A
			        // service with three layers gets 0, 1 and 2 in layerConfigs order.
			        for (int i = 0; i < configs.Count; i++)
			        {
				        configs[i].UIId = i;
			        }

			        // Single throws when the service's ConnectionId matches no connection or more
			        // than one; the folder lookup below has the same rule.
			        GetDrawingInfo(ref configs,
				        connections.Single(c => c.Id == service.ConnectionId));

			        ServiceConfig serviceConfig = new ServiceConfig(service, configs)
			        {
				        Folder = folders.Single(f => f.Id == service.FolderId).Name
			        };

			        GetFullExtent(ref serviceConfig);

			        serviceConfigs.Add(serviceConfig);
		        }

		        // Assigned only after every service is processed. If an exception occurs first,
		        // the count stays zero and the next call retries.
		        _config.ServiceConfigs = serviceConfigs;
	        }

	        return _config;
        }

        private static HostConfig AuthorizeService()
        {
	        // Anonymous requests see only services that allow anonymous access.
	        if (!HttpContext.Current.Request.IsAuthenticated)
		        return OutPutConfig(
			        _config.ServiceConfigs.Where(s => s.IsAllowAnonymous == true).ToList());

	        ClaimsPrincipal principal = (ClaimsPrincipal)Thread.CurrentPrincipal;

	        string role =
		        principal.Claims.Where(c => c.Type == "role")
			        .Select(c => c.Value)
			        .FirstOrDefault();

	        // Only the first role claim is checked. Admins get the cached _config object itself,
	        // not a filtered copy.
	        if (role == Role.Admin.ToString())
		        return _config;

	        // SingleOrDefault throws if the principal carries more than one serviceId claim.
	        string serviceId =
		        principal.Claims.Where(c => c.Type == "serviceId")
			        .Select(c => c.Value)
			        .SingleOrDefault();

	        List<int> servicesId = UserAccountManagement.UserAccountService.ParseServiceIds(serviceId);

	        return OutPutConfig(_config.ServiceConfigs.Where(s => servicesId.Contains(s.Id) || s.IsAllowAnonymous == true).ToList());
        }

        private static HostConfig OutPutConfig(List<ServiceConfig> serviceConfigs)
        {
	        // Keeps only the folders used by the visible services, so folders without a visible
	        // service are left out.
	        List<int> foldersId = serviceConfigs.Select(s => s.FolderId).Distinct().ToList();

	        List<Folder> folders = _config.Folders.Where(f => foldersId.Contains(f.Id)).ToList();

	        return new HostConfig()
	        {
		        ServiceConfigs = serviceConfigs,
		        Folders = folders
	        };
        }

		/// <summary>
		/// Each layer needs at least one Geometry field and exactly one IsDisplay field; otherwise
		/// the lookups below throw. The first field becomes the id field. The first Geometry field
		/// becomes the geo field, and the remaining fields are exposed as Fields.
		/// </summary>
		private static List<LayerConfig> GetLayersConfig(List<Layer> layers, List<Field> fields, AdminDataLoader loader)
		{
			FieldLoader fieldLoader = new FieldLoader();

			List<LayerConfig> result = new List<LayerConfig>();

			foreach (var layer in layers)
			{
				LayerConfig layerConfig = new LayerConfig(layer);

				List<Field> layerFields = fields.Where(f => f.LayerId == layer.Id).ToList();

				// With no stored fields, the schema is read from the cache file, the returned
				// geometry-type string is passed to SetTableName, and the fields are saved.
				if (layerFields.Count == 0)
				{
					string oldExtent= ReadLayerFields(layer.Name, layer.Id, ref layerFields);

					loader.SetTableName(layer.Id, oldExtent);
					layerFields = fieldLoader.SaveFields(layerFields);
				}

				layerConfig.IdField = layerFields[0].Name;

				layerConfig.GeoField= layerFields.Where(f => f.Type == FieldType.Geometry).FirstOrDefault().Name;

				layerConfig.Fields =
					layerFields.Where(
							f => f.Name != layerConfig.IdField && f.Name != layerConfig.GeoField)
						.ToList();

				layerConfig.DisplayField = layerFields.Single(f => f.IsDisplay).Name;

				result.Add(layerConfig);
			}

			return result;
		}

		/// <summary>
		/// Takes the first child of the root as the schema. Each schema child is one field:
		/// CanonicalName gives its name and alias, and the field's first child supplies the
		/// Nullable and DataType attributes. Fields are appended to the caller's list. The return
		/// value is the schema's OGRGeometryType attribute with backticks trimmed.
		/// </summary>
		public static string ReadLayerFields(string path, int layerId, ref List<Field> fields)
		{
			FileInfo f = new FileInfo(LayerConfigProvider.GetOldGeoCacheFullPath(path));

			XmlDocument doc = new XmlDocument();
				doc.Load(f.FullName);

				XmlNode schema = doc.DocumentElement.ChildNodes[0];

				string geomType = schema.Attributes["OGRGeometryType"].Value.Trim('`');

				foreach (XmlNode field in schema.ChildNodes)
				{
					string layerFieldName = field.Attributes["CanonicalName"].Value;

					var d = field.ChildNodes[0]?.Attributes["Nullable"]?.Value;

					bool isNullable = false;

					if (!string.IsNullOrEmpty(d))
					{
						// The parsed value is negated; a value that is not true or false makes
						// bool.Parse throw FormatException.
						isNullable = !bool.Parse(d);
					}

					string sqlType = field.ChildNodes[0]?.Attributes["DataType"]?.Value;

					// A missing DataType defaults to "Int".
					if (string.IsNullOrEmpty(sqlType)) sqlType = System.Data.SqlDbType.Int.ToString();

					FieldType type = SqlTypeResolver.ParseSqlFieldType(sqlType);

					// Lowercasing happens after ParseSqlFieldType, so the resolver sees the
					// original casing. "NVARCHAR(MAX)" ends up stored as "nvarchar".
					sqlType = sqlType.ToLower();

					if (sqlType=="nvarchar(max)")
					{
						sqlType= System.Data.SqlDbType.NVarChar.ToString().ToLower();
					}

					// "geometry" forces FieldType.Geometry whatever the resolver returned.
					if (sqlType == "geometry")
					{
						type = FieldType.Geometry;
					}

					fields.Add(new Field()
					{
						LayerId = layerId,
						Name = layerFieldName,
						Alia = layerFieldName,
						IsIncluded = true,
						IsNullable = isNullable,
						IsEditable = true,
						IsDisplay = false,
						Type = type,
						SqlType = sqlType,
					});
				}

			// Needs at least two fields. For [OBJECTID, Shape, Name], OBJECTID becomes the display
			// field; for [OBJECTID, Name, Shape], Name does.
			if (fields[1].Type == FieldType.Geometry)
			{
				fields[0].IsDisplay = true;
			}
			else
			{
				fields[1].IsDisplay = true;
			}
			return geomType;

		}

		/// <summary>
		/// The initial extent is the first layer's extent, and the full extent is the min and max
		/// across all layers. For example, x ranges 0..10 and 5..20 give 0..20. A layer whose
		/// extent stayed all zero contributes 0 to each bound.
		/// </summary>
		private static void GetFullExtent(ref ServiceConfig config)
		{
			if (config.LayerConfigs.Count > 0)
			{
				config.InitialExtent = config.LayerConfigs[0].Extent;

				List<Envelope> envelopes = config.LayerConfigs.Select(l => l.Extent).ToList();

				config.FullExtent.xmin = envelopes.Select(e => e.xmin).Min(x => x);
				config.FullExtent.xmax = envelopes.Select(e => e.xmax).Max(x => x);
				config.FullExtent.ymin = envelopes.Select(e => e.ymin).Min(y => y);
				config.FullExtent.ymax = envelopes.Select(e => e.ymax).Max(y => y);
			}

		}

        private static void GetDrawingInfo(ref List<LayerConfig> layersConfig, Connection connection )
        {
            foreach (LayerConfig layer in layersConfig)
            {
                string layerType = "";

                // When no type is stored, one geometry value is fetched. Its runtime class name is
                // mapped to a GeometryType, saved through SetGeometryType, and cached on the
                // layer.
                if (layer.Type == null)
                {
					
	                CriteriaSession connectionService =new CriteriaSession();

	                ISession session =
		                connectionService.OpenCatalogSession(layer);

	                IList temp = connectionService.CreateLayerCriteria(layer, session).SetProjection(new[] {Projections.ProjectionList().Add(Projections.Property(layer.GeoField))})
		                .SetMaxResults(1).List();

	                connectionService.Dispose();

                    // A layer with no rows is skipped entirely, so it gets no GeometryType,
                    // drawing info or extent.
                    if (temp.Count == 0)
                    {
                        continue;
                    }

                    layerType = temp[0].GetType().Name;
                    
                    GeometryType type = GeometryTypeMapper.GetType(layerType);

                    AdminDataLoader lr = new AdminDataLoader();

                    lr.SetGeometryType(layer.Id, type);

                    layer.Type = type;
                }

                else
                {
                    layerType = layer.Type.ToString();
                }

                // Maps the stored or detected type name to the Esri geometry string that
                // GetDrawingJson switches on.
                layer.GeometryType = GeometryTypeMapper.GetEsriGeometryType(layerType);

                if (string.IsNullOrEmpty(layer.Drawing))
                {
                    layer.Drawing = GetDrawingJson(layer.GeometryType);
                }

                // Json.Decode turns the JSON into dynamic objects for output.
                layer.DrawingInfo = Json.Decode(layer.Drawing);

                if (!string.IsNullOrEmpty(layer.RelationshipsJson))
                {
                    layer.Relationships = Json.Decode(layer.RelationshipsJson);
                }

                SetExtent(layer, connection);
            }
        }

        private static void SetExtent(LayerConfig layer, Connection connection)
        {
            // Runs only when all four bounds are zero. A layer that really spans exactly 0..0 is
            // therefore queried again on every rebuild.
            if (layer.Extent.xmin == 0 && layer.Extent.xmax == 0 && layer.Extent.ymin == 0 && layer.Extent.ymax == 0)
            {
                CriteriaSession connectionService = new CriteriaSession();

                ISession session = connectionService.OpenCatalogSession(layer);

                // Loads every geometry of the layer and flattens them to coordinates. For example,
                // points (1,2) and (4,-3) give x 1..4 and y -3..2.
                List<object> list =
                    (List<object>)connectionService.CreateLayerCriteria(layer, session)
                        .SetProjection(new[] { Projections.ProjectionList().Add(Projections.Property(layer.GeoField)) })
                        .List();

                connectionService.Dispose();

                List<double> xs = new List<double>();

                List<double> ys = new List<double>();

                List<Coordinate> coordinates =
                    list.SelectMany(g => ((IGeometry) g).Coordinates).ToList();

                xs = coordinates.Select(c => c.X).ToList();
                ys = coordinates.Select(c => c.Y).ToList();

                // With no coordinates, the extent stays all zero.
                if (xs.Count > 0)
                {
                    layer.Extent.xmin = xs.Min(r => r);

                    layer.Extent.xmax = xs.Max(r => r);
                }

                if (ys.Count > 0)
                {
                    layer.Extent.ymin = ys.Min(r => r);

                    layer.Extent.ymax = ys.Max(r => r);
                }
            }
        }

        /// <summary>
        /// Point and polyline types get their own default symbols; every other value, including
        /// polygons, falls back to the fill JSON.
        /// </summary>
        private static string GetDrawingJson(string type)
        {

            string drawing;

            switch (type)
            {
                case esriGeometryType.esriGeometryPoint:
                    drawing = UserDefineDrawInfo.PointJson;
                    break;
                case esriGeometryType.esriGeometryPolyline:
                    drawing = UserDefineDrawInfo.LineJson;
                    break;
                default:
                    drawing = UserDefineDrawInfo.FillJson;
                    break;
            }
            return drawing;
        }

		/// <summary>
		/// Closes each service's session factory and discards the cached configuration. It then
		/// closes and clears the shared factory so that CreateSessionFactory builds a new one.
		/// </summary>
		public static void ResetHostConfig()
        {
            if (_config != null)
            {
                foreach (ServiceConfig config in _config.ServiceConfigs)
                {
	                config.CloseSessionFactory();
                }
            }

            _config = new HostConfig();

            if (GetSessionFactory() != null)
            {
                GetSessionFactory().Close();
            }

            SetSessionFactory(null);
        }
    }
}
