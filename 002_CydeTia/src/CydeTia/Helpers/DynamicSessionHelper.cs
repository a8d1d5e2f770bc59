/*
 * Builds NHibernate sessions on demand for a service's database connection and runs layer queries
 * through them. One instance owns at most one session factory and one session: _getSession creates
 * both on the first call, and every later Session overload returns that same session, whatever
 * mapping or connection it is given. The connection comes either from admin records or from the
 * metadata configuration, depending on whether the host configuration holds any services or
 * folders. Dispose closes the session and then disposes the factory.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services;

namespace CydeTia.Helpers
{
    class DynamicSessionHelper : IDisposable
    {

        private ISession _session;
        private ISessionFactory _sessionFactory;

        public void Dispose()
        {
            if (_session != null)
            {
                _session.Close();
                _session.Dispose();
            }

            if (_sessionFactory != null)
            {
                _sessionFactory.Dispose();
            }

        }

        /// <summary>
        /// Criteria over the entity named by the layer, with the layer's filter expression, when
        /// present, added as a raw SQL restriction.
        /// </summary>
        internal ICriteria CreateCustomCriteria(LayerConfig layerConfig, ISession session)
        {
            var criteria = session.CreateCriteria(layerConfig.Name);
            if (!string.IsNullOrEmpty(layerConfig.FilterExpression))
            {
                criteria.Add(Expression.Sql(layerConfig.FilterExpression));
            }

            return criteria;
        }

        /// <summary>
        /// Same query as CreateCustomCriteria, but static, so callers without a helper instance can
        /// use it.
        /// </summary>
        internal static ICriteria CreateCustomCriteria1(LayerConfig layerConfig, ISession session)
        {
            var criteria = session.CreateCriteria(layerConfig.Name);
            if (!string.IsNullOrEmpty(layerConfig.FilterExpression))
            {
                criteria.Add(Expression.Sql(layerConfig.FilterExpression));
            }

            return criteria;
        }

        internal ISession Session(LayerConfig layerConfig)
        {
            Connection connection = null;
            // An empty host configuration means services are read from admin records: the service
            // row gives ConnectionId, which picks the connection row.
            if (Singleton._hostConfig.ServiceConfigs.Count == 0 && Singleton._hostConfig.Folders.Count == 0)
            {
                var service = new AdminService();
                var serviceHashtable = ((Hashtable)service.FindActiveItemById("Service", layerConfig.ServiceId));
                var connectHashtable = ((Hashtable)service.FindActiveItemById("Connection", (int)serviceHashtable["ConnectionId"]));
                connection = new HashtableAdapter().HashtableToObject<Connection>(connectHashtable);
            }
            else
            {
                connection = MetaDataConfigHelper.FindServerCongfig(layerConfig.ServiceId).Connection;
            }
            return _getSession(layerConfig.XmlMapping, false, connection);
        }

        internal ISession Session(string xmlMapping, int serviceId, bool isUpdate)
        {
            return _getSession(xmlMapping, isUpdate, MetaDataConfigHelper.FindServerCongfig(serviceId).Connection);
        }

        internal ISession Session(int serviceId, bool isUpdate = false)
        {
            return _getSession(null, isUpdate, MetaDataConfigHelper.FindServerCongfig(serviceId).Connection);
        }

        private ISession _getSession(string xmlMapping, bool isUpdate, Connection connection)
        {
            if (this._session == null)
            {
                Configuration cfg = new Configuration();

                // With isUpdate, hbm2ddl.auto=update lets the factory alter the schema to fit the
                // mapping when it is built.
                if (isUpdate)
                {
                    cfg.SetProperty("hbm2ddl.auto", "update");
                }

                string connectionString = string.Format("Server={0};initial catalog={1};Type System Version=SQL Server 2012;User Id={2};Password={3};", connection.Name, connection.DatabaseName, connection.UserName, connection.GetNotHashPassword());
                cfg.SetProperty("connection.connection_string", connectionString);
                cfg.Configure();
                // Set after Configure(), so this batch size is the value in effect.
                cfg.SetProperty("adonet.batch_size", 1000.ToString());

                // The mapping is optional; the serviceId-only overload builds a factory without
                // any added mapping.
                if (xmlMapping != null)
                {
                    cfg.AddXmlString(xmlMapping);
                }

                _sessionFactory = cfg.BuildSessionFactory();
                _session = _sessionFactory.OpenSession();
            }
            return this._session;
        }
    }
}
