/*
 * Manages stored database connection records through the current NHibernate session, where each
 * row is handled as a Hashtable and mapped to and from Connection objects. Adding and updating
 * both first open a live connection with the supplied credentials, then encrypt the password, save
 * and flush. Deletion is a soft delete that sets IsDeleted, and every query here filters on
 * IsDeleted equal to 0. Seeding builds a default record from the BSpatialEntities connection
 * string, only when no undeleted default exists, and routes it through AddConnection.
 */
using App.Errors;
using App.Mapping;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using Hosting;
using NHibernate.Criterion;
using Resources2;
using ServiceLayerManagement;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;

namespace ConnectionAdmin
{
    class ConnectionManager2
    {
        private Connection connection = new Connection();
        private ObjectMapper objectMapper = new ObjectMapper();

        /// <summary>
        /// 查询所有数据库连接
        /// </summary>
        /// <returns></returns>
        internal List<Connection> LoadConnections()
        {
            var Connections = new List<Connection>();

            // Only rows whose IsDeleted is 0 are returned, each mapped into a new Connection, so
            // an empty table yields an empty list.
            foreach (Hashtable connectionHashtable in SessionHelper.CurrentSession().CreateCriteria("Connection").Add(Restrictions.Eq("IsDeleted", 0)).List())
            {
                var connection = this.objectMapper.FromHashtable<Connection>(connectionHashtable);

                Connections.Add(connection);
            }

            return Connections;
        }

        /// <summary>
        /// 初始化默认数据库连接, 默认数据库连接在第一次初始化时进行
        /// </summary>
        internal void SeedDefaultConnection()
        {
            // Returns early when any undeleted default connection already exists, so repeated
            // calls add at most one default.
            if (SessionHelper.CurrentSession().CreateCriteria("Connection").Add(Restrictions.Eq(nameof(Connection.IsDefault), true)).Add(Restrictions.Eq("IsDeleted", 0)).List().Count != 0)
            {
                return;
            }

            // The configured connection string is parsed as a PostgreSQL one, and the record's
            // Name is built from host and port: host db1 with port 5432 gives db1:5432.
            var sqlConnectionStringBuilder = new Npgsql.NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BSpatialEntities"].ConnectionString);

            var connection = new Connection()
            {
                Name = sqlConnectionStringBuilder.Host + ":" + sqlConnectionStringBuilder.Port,
                DatabaseName = sqlConnectionStringBuilder.Database,
                Password = sqlConnectionStringBuilder.Password,
                UserName = sqlConnectionStringBuilder.Username,
                IsDefault = true
            };

            this.AddConnection(connection);
        }

        /// <summary>
        /// 修改数据库连接
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal Connection UpdateConnection(Connection connection)
        {
            // Validation must run before the next line, because it opens a connection with the
            // plaintext password and encryption overwrites connection.Password in place; a failed
            // open throws and nothing is saved.
            ValidateConnection(connection);

            connection.Password = EncryptHelper.EncryptStringAES(connection.Password, ResourceStrings.SharedText);

            // Only the Account and Password columns of the stored row are overwritten;
            // FindRecordById throws if the Id has no undeleted row.
            var connectionHashtable = (Hashtable)FindRecordById(nameof(Connection), connection.Id);
            connectionHashtable["Account"] = connection.UserName;
            connectionHashtable["Password"] = connection.Password;

            SessionHelper.CurrentSession().Save(nameof(Connection), connectionHashtable);
            SessionHelper.CurrentSession().Flush();

            // The connection, now holding the encrypted password, is handed to the service layer
            // only after the flush has written the row.
            ServiceLayerHelpers.UpdateServiceConnections(connection);

            return connection;
        }

        /// <summary>
        /// 删除数据库连接
        /// </summary>
        /// <param name="id"></param>
        internal void DeactivateConnection(int id)
        {
            var connectionHashtable = (Hashtable)FindRecordById(nameof(Connection), id);

            // The default connection can never be soft-deleted.
            if ((bool)connectionHashtable["IsDefault"])
            {
                throw new UnsupportedServerException("默认数据库连接无法删除。");
            }

            // Any published service in the host configuration whose ConnectionId matches blocks
            // the deletion, and the error lists all their names joined with 、.
            var services = HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.ConnectionId == id).ToList();
            if (services.Count > 0)
            {
                var serviceNames = services.Select(s => s.Name).ToArray();
                throw new UnsupportedServerException(string.Format("有已发布的服务绑定了该数据库连接，无法进行该操作，请先重置以下服务，再进行操作。具体服务为：【{0}】", string.Join("、", serviceNames)));
            }

            // Marks the row with State.Inactive instead of removing it from the table.
            connectionHashtable["IsDeleted"] = State.Inactive;
            SessionHelper.CurrentSession().SaveOrUpdate(nameof(Connection), connectionHashtable);
            SessionHelper.CurrentSession().Flush();
        }

        /// <summary>
        /// 根据Id查询指定表数据
        /// </summary>
        /// <param name="entityName">所需查找的表名</param>
        /// <param name="id">id</param>
        /// <returns></returns>
        internal object FindRecordById(string entityName, int id)
        {
            // The filter uses the Id and IsDeleted property names whatever entityName is, and the
            // first match is returned; an empty result throws with the id and entity name.
            var entityList = SessionHelper.CurrentSession().CreateCriteria(entityName).Add(Restrictions.Eq(nameof(Connection.Id), id)).Add(Restrictions.Eq(nameof(Connection.IsDeleted), 0)).List();
            if (entityList.Count == 0)
            {
                throw new UnsupportedServerException(string.Format("没有Id为{0}的{1}", id, entityName));
            }
            return entityList[0];
        }

        /// <summary>
        /// 增加数据库连接
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal Connection AddConnection(Connection connection)
        {
            ValidateConnection(connection);

            // Encryption comes after validation so the live check uses the plaintext password; the
            // returned object keeps the encrypted value.
            connection.Password = EncryptHelper.EncryptStringAES(connection.Password, ResourceStrings.SharedText);

            var connectionHashtable = this.objectMapper.ToHashtable<Connection>(connection);
            SessionHelper.CurrentSession().Save(nameof(Connection), connectionHashtable);
            SessionHelper.CurrentSession().Flush();

            // Save fills the generated Id into the Hashtable, and it is copied back so the caller
            // receives the new key.
            connection.Id = (int)connectionHashtable["Id"];

            return connection;
        }

        /// <summary>
        /// 验证数据库连接
        /// </summary>
        /// <param name="connection"></param>
        private static void ValidateConnection(Connection connection)
        {
            // Copies name, database, user and plaintext password into a ConnectionInfo, builds a
            // connection string from it, then opens and closes a connection; any exception from
            // Open propagates to the caller.
            var connectionInfo = new ConnectionInfo();
            connectionInfo.ServerName = connection.Name;
            connectionInfo.DatabaseName = connection.DatabaseName;
            connectionInfo.UserName = connection.UserName;
            connectionInfo.Password = connection.Password;

            using (var sqlConnection = CydeTia.Core.ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                sqlConnection.Open();
                sqlConnection.Close();
            }
        }
    }
}
