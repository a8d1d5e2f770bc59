/*
 * Entity Framework migrations setup for CSContext. Schema changes come only from explicit
 * migration classes, and Seed adds no data.
 */
namespace CydeTia.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using CydeTia.Models;

    internal sealed class Configuration : DbMigrationsConfiguration<CSContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(CSContext context)
        {
        }
    }
}
