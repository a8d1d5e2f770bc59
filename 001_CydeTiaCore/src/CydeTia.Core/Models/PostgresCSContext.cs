/*
 * Binds the identity context to PostgreSQL. The DbConfigurationType attribute makes Entity
 * Framework load PostgresDbConfiguration, which registers Npgsql, and the model is mapped into the
 * public schema.
 */
using System.Data.Common;
using System.Data.Entity;
using Npgsql;

namespace CydeTia.Core.Models
{
    using PostgresConfiguration;

    /// <inheritdoc />
    /// <summary>
    /// The Postgres context class.
    /// </summary>
    [DbConfigurationType(typeof(PostgresDbConfiguration))]
    public class PostgresCSContext : CSContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PostgresCSContext"/> class.
        /// </summary>
        public PostgresCSContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }

        public override CSContext Create()
        {
            return new PostgresCSContext(ServerHelper.ConnectionString);
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Set before the base call so the identity tables map to public rather than Entity
            // Framework's default dbo schema.
            modelBuilder.HasDefaultSchema("public");
            base.OnModelCreating(modelBuilder);
        }
    }
}

namespace PostgresConfiguration
{
    internal class PostgresDbConfiguration : DbConfiguration
    {
        public PostgresDbConfiguration()
        {
            // The provider factory and the provider services are tied together by this one
            // invariant name, so both registrations must use the same string.
            const string invariantName = "Npgsql";

            SetProviderFactory(invariantName, NpgsqlFactory.Instance);

            SetProviderServices(invariantName, NpgsqlServices.Instance);

            SetDefaultConnectionFactory(new NpgsqlConnectionFactory());
        }
    }
}
