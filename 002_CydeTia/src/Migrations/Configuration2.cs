/*
 * A second migrations configuration for the same CSContext in another namespace, also with
 * automatic migrations off and an empty Seed.
 */
namespace MigrationConfig
{
    using CydeTia.Models;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration2 : DbMigrationsConfiguration<CydeTia.Models.CSContext>
    {
        public Configuration2()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(CydeTia.Models.CSContext context)
        {
        }
    }
}
