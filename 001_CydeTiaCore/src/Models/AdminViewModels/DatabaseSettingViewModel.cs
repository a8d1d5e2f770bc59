/*
 * Holds database settings and builds connection strings by filling ServerHelper's format templates
 * with them.
 */
using CydeTia.Models;

namespace CydeTia.Core.Models.AdminViewModels
{
    public class DatabaseSettingViewModel
    {
        public string DatabaseType { get; set; }

        public string Host { get; set; }

        public int? Port { get; set; }

        public string InitialDatabase { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Passes server, database, user and password to ServerHelper's template in that order; any
        /// null value formats as empty text.
        /// </summary>
        public string ConnectionString => string.Format(ServerHelper.ConnectionString, HostAndPort, InitialDatabase, UserName, Password);

        /// <summary>
        /// Passes the same values minus the database, so the string names no database.
        /// </summary>
        public string ConnectionStringWithoutDb => string.Format(ServerHelper.ConnectionStringWithoutDb, HostAndPort, UserName, Password);

        // The server as the connection string names it: SQL Server takes "host,port", the others a Port key.
        private string HostAndPort => Port == null ? Host : Host + (ServerHelper.ServerType == ServerHelper.Server_Type_SQLServer ? "," : ";Port=") + Port;
    }
}
