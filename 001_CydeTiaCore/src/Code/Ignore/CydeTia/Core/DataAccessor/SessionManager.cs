/*
 * Opens NHibernate sessions against a database connection chosen by layer or by server id, and
 * builds criteria queries for a layer's entity. All three Open methods pass a Connection to
 * GetSessionFactory. On the first call it builds a configuration, a session factory and one
 * session, and caches the session in _session. Every later call on the same instance returns that
 * cached session, whatever mapping or connection is passed. Dispose closes and releases the cached
 * session and factory together.
 */
using CydeTia.Configs;
using CydeTia.Core.resources;
using CydeTia.Core.Shared;
using CydeTia.Helpers;
using Licensing2;
using NHibernate;
using System;
using System.Collections;
using System.ComponentModel;

namespace DataAccess
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal class SessionManager : IDisposable
    {
        private ISession _session;
        private ISessionFactory _sessionFactory;

        static SessionManager()
        {
            // Runs once before the type is first used; if LicenseManager.Validate throws, the type
            // initializer fails and the class cannot be used.
            LicenseManager.Validate(typeof(SessionManager));
        }

        /// <summary>
        /// Implementing IDisposable
        /// </summary>
        public void Dispose() {
            // The session is closed before its factory is disposed, because the factory owns it.
            if (_session != null){
                _session.Close();
                _session.Dispose();
            }
            if (_sessionFactory != null){
                _sessionFactory.Dispose();
            }
        }

        internal ICriteria CreateLayerCriteria(LayerConfig sourceLayerConfig, ISession session) {
            ICriteria criteria = session.CreateCriteria(sourceLayerConfig.Name);
            // The filter text is appended as a raw SQL restriction; a null or empty filter returns
            // every row of the entity named by the layer.
            if (!string.IsNullOrEmpty(sourceLayerConfig.FilterExpression)) criteria.Add(NHibernate.Criterion.Expression.Sql(sourceLayerConfig.FilterExpression));
            return criteria;
        }

        /// <summary>
        /// Builds the same criteria as CreateLayerCriteria but needs no instance.
        /// </summary>
        internal static ICriteria CreateFilteredCriteria(LayerConfig sourceLayerConfig, ISession session)
        {
            ICriteria criteria = session.CreateCriteria(sourceLayerConfig.Name);
            if ( ! string.IsNullOrEmpty(sourceLayerConfig.FilterExpression) )
                criteria.Add(NHibernate.Criterion.Expression.Sql(sourceLayerConfig.FilterExpression));
            return criteria;
        }
        internal ISession OpenSessionForLayer(LayerConfig layerConfig) {

            CydeTia.Models.AdminViewModels.Connection connection = null;
            // When the host configuration has neither services nor folders, the connection is read
            // through AdminService: first the layer's service record, then the connection record
            // named by its ConnectionId, mapped from a Hashtable into a Connection.
            if (CydeTia.Models.Singleton._hostConfig.ServiceConfigs.Count == 0 && CydeTia.Models.Singleton._hostConfig.Folders.Count == 0) {
                CydeTia.Services.AdminService service = new CydeTia.Services.AdminService();
                Hashtable serviceHt = (Hashtable)service.FindActiveItemById("Service", layerConfig.ServiceId);
                Hashtable serverHt = (Hashtable)service.FindActiveItemById("Connection", (int)serviceHt["ConnectionId"]);
                var mapper = new CydeTia.Adapters.HashtableAdapter();
                connection = mapper.HashtableToObject<CydeTia.Models.AdminViewModels.Connection>(serverHt);
            }
            else
                connection = CydeTia.Helpers.MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, true).Connection;
            // The duration flag is false here, so the layer session keeps the default command
            // timeout.
            return GetSessionFactory(layerConfig.XmlMapping, false, connection);
        }

        internal ISession OpenSessionForServer(string mappingXml, int serverId, bool duration)
        {
            
            return GetSessionFactory(mappingXml, duration, MetaDataConfigHelper.FindServerConfig(serverId).Connection);
        }

        /// <summary>
        /// No mapping XML is added to the configuration for this session.
        /// </summary>
        internal ISession OpenSessionForServerId(int serverId, bool duration = false)
        {
            return GetSessionFactory(null, duration, MetaDataConfigHelper.FindServerConfig(serverId).Connection);
        }

        private ISession GetSessionFactory(string mappingXml, bool duration, CydeTia.Models.AdminViewModels.Connection connection)
        {
            // Only the first call builds anything; later calls skip this block and ignore their
            // arguments.
            if (_session == null){
                NHibernate.Cfg.Configuration config = new NHibernate.Cfg.Configuration();
                if (duration)
                {
                    // Raises the command timeout property to 10000 for sessions opened with
                    // duration set to true.
                    config.SetProperty("connection.commandtimeout", "10000");
                }
                config.SetProperty("generate_statistics", "true");
                    
                // Server name, database name, user name and unhashed password fill the format
                // arguments of ServerHelper.ConnectionString in that order, 0 to 3.
                string connectionString = string.Format(CydeTia.Core.ServerHelper.ConnectionString,
                    connection.Name, connection.DatabaseName, connection.UserName, connection.GetNotHashPassword());

                config.SetProperty("connection.connection_string", connectionString);
                config.ConfigureDatabase();
                // Lets NHibernate group up to 1000 statements into one batch per round trip.
                config.SetProperty("adonet.batch_size", "1000");
                if (mappingXml != null)
                    config.AddXmlString(mappingXml);
                // The factory is built only after every property and mapping is set, since changes
                // made to the configuration afterward do not reach a factory that is already
                // built.
                _sessionFactory = config.BuildSessionFactory();
                _session = _sessionFactory.OpenSession();
            }
            return _session;
        }
        
    }
}
