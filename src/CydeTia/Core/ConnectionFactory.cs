using System.Data.Common;
using Npgsql;

namespace CydeTia.Core
{
    // Opens ADO.NET connections on data connection strings for the schema listings of the older service layer
    // (tables, columns, coded values). The database is PostgreSQL (the code's own PostgreSQL branch), so Npgsql.
    internal static class ConnectionFactory
    {
        internal static DbConnection Create(string connectionString)
        {
            return new NpgsqlConnection(connectionString);
        }
    }
}
