/*
 * Turns admin connection details into a PostgreSQL connection string using Npgsql's connection
 * string builder. The static constructor validates the class's license first, so the first use of
 * the class throws if validation fails.
 */
using CydeTia.Models.AdminViewModels;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace CydeTia.Adapters
{
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public static class ConnectionStringAdapter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.String BuildConnectionString(global::CydeTia.Models.AdminViewModels.ConnectionInfo connection)
        {
            Npgsql.NpgsqlConnectionStringBuilder builder = new Npgsql.NpgsqlConnectionStringBuilder();
            builder.Host = connection.ServerName;
            builder.Username = connection.UserName;
            builder.Password = connection.Password;
            // A null or empty database name leaves Database unset, so the returned string carries
            // only host, user and password.
            if (!System.String.IsNullOrEmpty(connection.DatabaseName))
            {
                builder.Database = connection.DatabaseName;
            }

            return builder.ConnectionString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ConnectionStringAdapter()
        {
            // LicenseManager.Validate throws a LicenseException when no valid license is granted,
            // which aborts type initialization.
            LicenseManager.Validate(typeof(ConnectionStringAdapter));
        }
    }
}
