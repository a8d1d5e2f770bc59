/*
 * Entity Framework migration that adds a required IsAzureAD boolean column to AspNetUsers on Up
 * and drops it on Down.
 */
namespace CydeTia.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddColumnIsAzureAD : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.AspNetUsers", "IsAzureAD", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.AspNetUsers", "IsAzureAD");
        }
    }
}
