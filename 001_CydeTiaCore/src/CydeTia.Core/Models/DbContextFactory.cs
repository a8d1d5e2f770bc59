/*
 * Chooses the concrete Entity Framework context for the configured server type. Callers get a
 * CSContext without knowing which database sits behind it. Both overloads pick the provider from
 * ServerHelper.ServerType.
 */
using CydeTia.Core.Odk.Extensions;
using CydeTia.Models;

namespace CydeTia.Core.Models
{
    /// <summary>
    /// The Db context factory.
    /// </summary>
    public class DbContextFactory
    {
        /// <summary>
        /// The create.
        /// </summary>
        /// <returns>
        /// The <see cref="CSContext"/>.
        /// </returns>
        public static CSContext Create()
        {
            switch (ServerHelper.ServerType)
            {
                case OdkConstants.Postgres:
                    return new PostgresCSContext(ServerHelper.ConnectionString);
                case OdkConstants.Mysql:
                    return new MySqlCSContext(ServerHelper.ConnectionString);
                // Any server type other than the Postgres and MySQL constants, including an unset
                // one, falls back to SQL Server.
                default:
                    return new MSSqlCSContext(ServerHelper.ConnectionString);
            }
        }

        /// <summary>
        /// Makes the same choice as the parameterless overload but uses the given connection
        /// string. The provider still follows ServerHelper.ServerType, so the string must suit that
        /// server type.
        /// </summary>
        public static CSContext Create(string connectionString)
        {
            switch (ServerHelper.ServerType)
            {
                case OdkConstants.Postgres:
                    return new PostgresCSContext(connectionString);
                case OdkConstants.Mysql:
                    return new MySqlCSContext(connectionString);
                default:
                    return new MSSqlCSContext(connectionString);
            }
        }
    }
}
