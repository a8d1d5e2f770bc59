/*
 * Builds a provider-specific database connection string from a ConnectionInfo holding server,
 * user, password and an optional database name. The global ServerHelper.ServerType selects the
 * builder: the exact lowercase value "postgresql" gets an Npgsql builder, and every other value
 * falls through to the SQL Server builder.
 */
using Npgsql;
using System.CodeDom.Compiler;
using System.Data.OleDb;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using CydeTia.Models.AdminViewModels;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;
using CydeTia.Core;

namespace CydeTia.Adapters
{
    public static class ConnectionStringAdapter
    {
        internal static string BuildConnectionString(ConnectionInfo connInfo)
        {
            string connStr = string.Empty;
            // The match is case-sensitive, so "PostgreSQL" takes the SQL Server branch.
            switch (ServerHelper.ServerType)
            {
                case "postgresql":
                    {
                        var pgCsb = new NpgsqlConnectionStringBuilder
                        {
                            Host = connInfo.ServerName,
                            Username = connInfo.UserName,
                            Password = connInfo.Password,
                        };
                        // A null or empty name leaves Database unset, so the resulting string
                        // names no database.
                        if (!string.IsNullOrEmpty(connInfo.DatabaseName))
                        {
                            pgCsb.Database = connInfo.DatabaseName;
                        }
                        connStr = pgCsb.ConnectionString;
                        break;
                    }
               default:
                    {
                        var sqlCsb = new SqlConnectionStringBuilder
                        {
                            DataSource = connInfo.ServerName,
                            UserID = connInfo.UserName,
                            Password = connInfo.Password,
                        };
                        if (!string.IsNullOrEmpty(connInfo.DatabaseName))
                        {
                            // InitialCatalog is the SQL Server counterpart of Database above and
                            // is likewise skipped when no name is given.
                            sqlCsb.InitialCatalog = connInfo.DatabaseName;
                        }
                        connStr = sqlCsb.ConnectionString;
                        break;
                    }
            }          
            return connStr;
        }        
    }
}
