/*
 * Admin view model for a service, which also builds and caches an NHibernate session factory for
 * the service's database. SessionFactory() builds a connection string from the linked Connection
 * and loads the XML mapping of each named layer whose ServiceId equals this Id. It keeps the built
 * factory in a private property. CloseSessionFactory() closes and drops that factory, so the next
 * SessionFactory() call builds a new one from the current connection and layer data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using static CydeTia.Models.Field;
using CydeTia.Services;
using CydeTia.Core;
using CydeTia.Core.Shared;
using NHibernate;
using NHibernate.Cfg;

namespace CydeTia.Models.AdminViewModels
{
    public class Service : MetaDataBase
    {
        public int SpatialReference { get; set; }

        [Required(ErrorMessage = "Folder is required")]
        public int FolderId { get; set; }

        [Required(ErrorMessage = "Database connection is required")]
        public int ConnectionId { get; set; }

        [Required(ErrorMessage = "Service type is required")]
        public ServiceType ServiceType { get; set; }

        public bool IsCached { get; set; }
        public Connection Connection { get; set; }

        public bool IsAllowAnonymous { get; set; }
        /// <summary>
        /// Null until the first SessionFactory() call, and null again after CloseSessionFactory().
        /// </summary>
        private ISessionFactory _sessionFactory { get; set; }

        internal void CloseSessionFactory()
        {
            // Calling this when no factory exists does nothing, so repeated calls are harmless.
            if (_sessionFactory != null)
            {
                _sessionFactory.Close();
                _sessionFactory.Dispose();
                // Clearing the field makes SessionFactory() build a new factory rather than return
                // the disposed one.
                _sessionFactory = null;
            }
        }

        public ISessionFactory SessionFactory()
        {
            // Builds only once. Later calls return the cached factory, so changes to Connection or
            // to layers take effect only after CloseSessionFactory().
            if (_sessionFactory == null)
            {
                var cfg = new Configuration();
                // Connection must be set before this call. Its name, database name, user name and
                // password fill the ServerHelper.ConnectionString placeholders in that order.
                var connectionString =
                    String.Format(ServerHelper.ConnectionString, Connection.Name, Connection.DatabaseName,
                        Connection.UserName,
                        Connection.GetNotHashPassword());
                cfg.SetProperty("connection.connection_string", connectionString);
                cfg.ConfigureDatabase();
                // Sets NHibernate's ADO.NET batch size to 1000 statements.
                cfg.SetProperty("adonet.batch_size", 1000.ToString());
                var service = new AdminService();
                // Loads every layer through AdminService and keeps only those that belong to this
                // service.
                var layers = service.ListLayers().Where(a => a.ServiceId == Id).ToList();
                foreach (var layer in layers)
                {
                    // Layers with a null Name are skipped. Each other layer adds its XmlMapping as
                    // a mapping document.
                    if (layer.Name != null) cfg.AddXmlString(layer.XmlMapping);
                }
                _sessionFactory = cfg.BuildSessionFactory();
            }
           

            return _sessionFactory;
        }

        public int MinScale { get; set; }
        public int MaxScale { get; set; }

        public int MaxRecordCount { get; set; }
        public bool IsWMSEnabled { get; set; }
        public bool IsStopped { get; set; }
    }
}
