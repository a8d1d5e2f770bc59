/*
 * Manages stored database connections as Hashtable-based "Connection" rows in the per-request
 * NHibernate session. Before an insert or update, the details are proven by opening a real SQL
 * connection with the plaintext password. That password is then AES-encrypted with the shared key
 * before it is stored. A connection marked IsDefault is seeded from the "DefaultConnection" config
 * string when no active default exists. The default cannot be deleted, and neither can a
 * connection that a service config in the host config still refers to.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using IdentityModel;
using NHibernate.Criterion;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;

namespace CydeTia.Services
{
    class ConnectionService
    {
        HashtableAdapter _hashtableAdapter = new HashtableAdapter();
        Connection connectionColumnName = new Connection();
        internal List<Connection> ListConnections()
        {
            var connections = new List<Connection>();
            var hashtableConnections = ContextPerRequest.Session.CreateCriteria(nameof(Connection)).Add(Restrictions.Eq(nameof(connectionColumnName.State), State.Active)).List<Hashtable>().ToList();
            foreach (var hashtableConnection in hashtableConnections)
            {
                var connection = _hashtableAdapter.HashtableToObject<Connection>(hashtableConnection);
                connections.Add(connection);
            }

            return connections;
        }

        /// <summary>
        /// Maps the config string's DataSource to Name and its InitialCatalog to DatabaseName.
        /// Because the seed goes through InsertConnection, it fails if that server cannot be
        /// opened.
        /// </summary>
        internal void InsertDefaultConnectionIfNotExist()
        {
            if (ContextPerRequest.Session.CreateCriteria(nameof(Connection)).Add(Restrictions.Eq(nameof(connectionColumnName.IsDefault), true)).Add(Restrictions.Eq(nameof(connectionColumnName.State), State.Active)).List().Count == 0)
            {
                var defaultConnectionString = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;
                var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(defaultConnectionString);
                InsertConnection(new Connection()
                {
                    Name = sqlConnectionStringBuilder.DataSource,
                    DatabaseName = sqlConnectionStringBuilder.InitialCatalog,
                    Password = sqlConnectionStringBuilder.Password,
                    UserName = sqlConnectionStringBuilder.UserID,
                    IsDefault = true,
                });
            }
        }

        /// <summary>
        /// Validation has to run before encryption because it needs the plaintext password. Only
        /// UserName and Password are written to the stored row, so server and database names keep
        /// their stored values. The returned object carries the encrypted password.
        /// </summary>
        internal Connection UpdateConnection(Connection connection)
        {
            _validateConnection(connection);
            connection.Password = EncryptHelper.EncryptStringAES(connection.Password, GlobalPrivateConstant.EncryptKey);

            var hashtableConnection = (Hashtable)_findActiveItemById(nameof(Connection), connection.Id);
            hashtableConnection[nameof(connectionColumnName.UserName)] = connection.UserName;
            hashtableConnection[nameof(connectionColumnName.Password)] = connection.Password;

            ContextPerRequest.Session.Save(nameof(Connection), hashtableConnection);
            ContextPerRequest.Session.Flush();
            // Passes the same connection, with its password already encrypted, to the metadata
            // config after the row is flushed.
            MetaDataConfigHelper.UpdateConnection(connection);

            return connection;
        }

        internal void DeleteConnection(int id)
        {
            var hashtableConnection = (Hashtable)_findActiveItemById(nameof(Connection), id);

            if ((bool)hashtableConnection[nameof(connectionColumnName.IsDefault)] == true)
                throw new CustomException("Can't delete the default connection!");
            //Check if connection already used in services
            var serviceConfigs = Singleton.GetHostConfig().ServiceConfigs.Where(s => s.ConnectionId == id).ToList();
            // The error message names every service mapped to this id, joined by ", ".
            if (serviceConfigs.Count != 0)
            {
                string[] services = serviceConfigs.Select(s => s.Name).ToArray();
                throw new CustomException(string.Format("Cann't delete this connection because there are services map with this connection: {0}", string.Join(", ", services)));
            }

            // This soft delete keeps the row, which then drops out of every Active-filtered query.
            hashtableConnection[nameof(connectionColumnName.State)] = State.Inactive;
            ContextPerRequest.Session.SaveOrUpdate(nameof(Connection), hashtableConnection);
            ContextPerRequest.Session.Flush();
        }

        /// <summary>
        /// Works for any entity name that has "Id" and "State" columns. It returns the first active
        /// match as an untyped object and throws CustomException when there is none.
        /// </summary>
        internal object _findActiveItemById(string tableName, int id)
        {
            var items = ContextPerRequest.Session.CreateCriteria(tableName).Add(Restrictions.Eq("Id", id)).Add(Restrictions.Eq("State", State.Active)).List();
            if (items.Count == 0)
                throw new CustomException(string.Format("Not found id = {0} in table {1}", id, tableName));
            return items[0];
        }

        internal Connection InsertConnection(Connection connection)
        {
            _validateConnection(connection);
            connection.Password = EncryptHelper.EncryptStringAES(connection.Password, GlobalPrivateConstant.EncryptKey);

            var hashtableConnection = _hashtableAdapter.ObjectToHashtable<Connection>(connection);
            ContextPerRequest.Session.Save(nameof(Connection), hashtableConnection);
            ContextPerRequest.Session.Flush();

            connection.Id = (int)hashtableConnection[nameof(connectionColumnName.Id)];
            return connection;
        }

        /// <summary>
        /// Opening and closing the connection is the whole check. Any failure, such as a bad login
        /// or an unknown server, surfaces as the exception thrown by Open.
        /// </summary>
        private static void _validateConnection(Connection connection)
        {
            var connectionInfo = new ConnectionInfo();
            connectionInfo.ServerName = connection.Name;
            connectionInfo.DatabaseName = connection.DatabaseName;
            connectionInfo.UserName = connection.UserName;
            connectionInfo.Password = connection.Password;
            var connectionString = ConnectionStringAdapter.BuildConnectionString(connectionInfo);
            using (var sqlConnection = new SqlConnection(connectionString))
            {
                sqlConnection.Open();
                sqlConnection.Close();
            };
        }
    }
}
