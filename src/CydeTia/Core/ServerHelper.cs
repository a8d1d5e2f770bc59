using System;
using System.Configuration;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Web;
using App.Errors;

namespace CydeTia.Core
{
    // Facts about the database server of this install and the current request's server.
    public class ServerHelper
    {
        public const string Server_Type_PostgreSQL = "postgresql";
        public const string Server_Type_MySQL = "mysql";
        public const string Server_Type_SQLServer = "mssql";

        // Catalog connection string of Web.config; its provider tells the server type.
        private const string CatalogConnectionName = "MyGeoLocalserverconn";

        public const string SqlType_NvarcharMax = "nvarchar(max)";

        // The server type of this install, from the provider of the catalog connection string.
        public static string ServerType
        {
            get
            {
                var setting = ConfigurationManager.ConnectionStrings[CatalogConnectionName];
                var provider = setting == null ? null : setting.ProviderName;
                if (!string.IsNullOrEmpty(provider))
                {
                    if (provider.IndexOf("Npgsql", StringComparison.OrdinalIgnoreCase) >= 0)
                        return Server_Type_PostgreSQL;
                    if (provider.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0)
                        return Server_Type_MySQL;
                }
                return Server_Type_SQLServer;
            }
        }

        // Connection string of a data connection: {0} server, {1} database, {2} user, {3} password.
        public static string ConnectionString
        {
            get
            {
                switch (ServerType)
                {
                    case Server_Type_PostgreSQL:
                        return "Host={0};Database={1};Username={2};Password={3}";
                    case Server_Type_MySQL:
                        return "Server={0};Database={1};Uid={2};Pwd={3}";
                    default:
                        return "Data Source={0};Initial Catalog={1};User ID={2};Password={3}";
                }
            }
        }

        // Connection string of a data connection's server without a database: {0} server, {1} user, {2} password.
        public static string ConnectionStringWithoutDb
        {
            get
            {
                switch (ServerType)
                {
                    case Server_Type_PostgreSQL:
                        return "Host={0};Username={1};Password={2}";
                    case Server_Type_MySQL:
                        return "Server={0};Uid={1};Pwd={2}";
                    default:
                        return "Data Source={0};User ID={1};Password={2}";
                }
            }
        }

        // Opening and closing quote of SQL identifiers on this server type.
        public static string Sql_Delimiter
        {
            get
            {
                switch (ServerType)
                {
                    case Server_Type_PostgreSQL:
                        return "\"\"";
                    case Server_Type_MySQL:
                        return "``";
                    default:
                        return "[]";
                }
            }
        }

        // Base URL of the site for the current request, e.g. "http://host:8080" (no "/" at the end: the token client
        // appends "/connect/token").
        public static string GetBaseUrl()
        {
            var request = HttpContext.Current.Request;
            return request.Url.GetLeftPart(UriPartial.Authority) + (request.ApplicationPath ?? "/").TrimEnd('/');
        }

        // The same, ending with "/" (callers append relative paths).
        public static string HostUrl
        {
            get { return GetBaseUrl() + "/"; }
        }

        // The {serverType} part of a REST URL must be a server kind this program publishes.
        public static void CheckServerType(string serverType)
        {
            var name = (serverType ?? "").ToLower();
            if (name != "mapserver" && name != "featureserver")
            {
                throw new UnsupportedServerException(string.Format("Does not support server \"{0}\".", serverType));
            }
        }

        public static void LogException(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }

        // Removes the characters that may not stand in a folder, service, layer or table name.
        public static string RemoveMatches(string name)
        {
            return name == null ? null : Regex.Replace(name, "[^A-Za-z0-9_]", "");
        }
    }
}
