using System;
using System.Collections;
using System.Linq;
using App.Mapping;
using CydeTia.Configs;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using Hosting;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Mapping;
using Npgsql;

namespace DataSessions
{
    // Sessions on a service's own data connection (the main line's twin of DataAccess.SessionManager and
    // CydeTia.Helpers.DynamicSessionHelper): one session a provider, from a session factory built on the connection of the
    // service (catalog Connection record: server, database, user, encrypted password) with the given hbm mapping.
    // The NHibernate settings (dialect, driver) come from the hibernate-configuration section of Web.config.
    internal class SessionProvider : IDisposable
    {
        /// <summary>
        /// Owned by the provider and closed in Dispose.
        /// </summary>
        private ISession session;
        private ISessionFactory sessionFactory;

        /// <summary>
        /// The session is closed before the factory that made it. Both fields are nulled, so a
        /// second Dispose does nothing and a later Open* call builds a new factory.
        /// </summary>
        public void Dispose()
        {
            if (session != null)
            {
                session.Close();
                session.Dispose();
                session = null;
            }
            if (sessionFactory != null)
            {
                sessionFactory.Close();
                sessionFactory = null;
            }
        }

        /// <summary>Criteria on the layer's entity, restricted by the layer's filter expression.</summary>
        internal ICriteria CreateLayerCriteria(LayerConfig layerConfig, ISession session)
        {
            return CreateStaticLayerCriteria(layerConfig, session);
        }

        internal static ICriteria CreateStaticLayerCriteria(LayerConfig layerConfig, ISession session)
        {
            // Criteria by entity name, so layerConfig.Name must match the entity name in the
            // layer's mapping. The filter goes in as raw SQL; a null or empty filter adds no
            // restriction.
            ICriteria criteria = session.CreateCriteria(layerConfig.Name);
            if (!string.IsNullOrEmpty(layerConfig.FilterExpression))
                criteria.Add(Expression.Sql(layerConfig.FilterExpression));
            return criteria;
        }

        /// <summary>A session on the layer's data connection with the layer's mapping.</summary>
        internal ISession OpenCatalogSession(LayerConfig layerConfig)
        {
            return OpenSession(layerConfig.XmlMapping, false, FindConnection(layerConfig.ServiceId));
        }

        /// <summary>A session on the service's data connection with the given mapping; isUpdate creates/updates its table.</summary>
        internal ISession OpenMappedSession(string xmlMapping, int serviceId, bool isUpdate)
        {
            return OpenSession(xmlMapping, isUpdate, FindConnection(serviceId));
        }

        /// <summary>A session on the service's data connection without mappings (plain SQL).</summary>
        internal ISession OpenConnectionSession(int serviceId, bool isUpdate = false)
        {
            return OpenSession(null, isUpdate, FindConnection(serviceId));
        }

        private ISession OpenSession(string xmlMapping, bool isUpdate, Connection connection)
        {
            // Only the first call uses its arguments: later calls with another mapping, service or
            // isUpdate still get the first session.
            if (session == null)
            {
                sessionFactory = CreateSessionFactory(connection, isUpdate, xmlMapping);
                session = sessionFactory.OpenSession();
            }
            return session;
        }

        /// <summary>A session factory on a data connection with the given hbm mappings.</summary>
        internal static ISessionFactory CreateSessionFactory(Connection connection, bool isUpdate, params string[] xmlMappings)
        {
            SpatialTypeMapping.EnsureRegistered();
            var cfg = new Configuration();
            // Reads the hibernate-configuration section first, so the properties set below
            // override it.
            cfg.Configure();
            if (isUpdate)
                cfg.SetProperty("hbm2ddl.auto", "update");
            cfg.SetProperty("connection.connection_string", BuildConnectionString(connection));
            // no adonet.batch_size: NHibernate's batcher rebuilds the parameters from their SQL types and drops the
            // Geometry NpgsqlDbType that PostGisGeometryType sets (a geometry would then be written as bytea)
            cfg.SetProperty("adonet.factory_class", typeof(UnbatchedBatcherFactory).AssemblyQualifiedName);
            // OpenSession passes its single mapping as a one-element array, which holds null for
            // OpenConnectionSession; the filter skips that entry.
            foreach (string xmlMapping in xmlMappings.Where(m => m != null))
                cfg.AddXmlString(xmlMapping);
            // the code reads the layer rows as Hashtables (see HashtableEntityTuplizer)
            foreach (PersistentClass mapping in cfg.ClassMappings)
                mapping.AddTuplizer(EntityMode.Map, typeof(HashtableEntityTuplizer).AssemblyQualifiedName);
            return cfg.BuildSessionFactory();
        }

        /// <summary>The connection string of a catalog connection (PostgreSQL: Name is the host, "host:port" allowed).</summary>
        internal static string BuildConnectionString(Connection connection)
        {
            var builder = new NpgsqlConnectionStringBuilder
            {
                Host = connection.Name,
                Username = connection.UserName,
                Password = connection.GetDecryptedPassword()
            };
            // Without a database name, Npgsql's default applies.
            if (!string.IsNullOrEmpty(connection.DatabaseName))
                builder.Database = connection.DatabaseName;
            return builder.ConnectionString;
        }

        /// <summary>The connection of a service: from the loaded host config, else from the catalog (while it loads).</summary>
        private static Connection FindConnection(int serviceId)
        {
            // The loaded host config wins; a service missing there, or one without a connection,
            // falls back to the catalog.
            ServiceConfig serviceConfig = HostConfigLoader.CurrentConfig.ServiceConfigs.FirstOrDefault(s => s.Id == serviceId);
            if (serviceConfig != null && serviceConfig.Connection != null)
                return serviceConfig.Connection;

            ISession catalog = SessionHelper.CurrentSession();
            // Catalog rows come as Hashtables. An unknown serviceId gives null here, and the
            // lookup on the next line then throws.
            var service = (Hashtable)catalog.Get("Service", serviceId);
            var connection = (Hashtable)catalog.Get("Connection", (int)service["ConnectionId"]);
            return new ObjectMapper().FromHashtable<Connection>(connection);
        }
    }
}
