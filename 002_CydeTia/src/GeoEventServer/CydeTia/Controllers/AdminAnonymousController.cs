/*
 * Exposes admin routes under the "Admin" prefix for resetting and migrating the application
 * database. ResetApp runs only for local requests to localhost. It calls the private
 * UpdateDatabase helper with "Drop-Database", reseeds the default connection, resets both admin
 * seed flags, clears the tile cache and host config, and deletes two local .db paths. The public
 * UpdateDatabase action, gated by AdminAuthorize, runs the same helper. That helper configures
 * NHibernate from XML mapping files, opens and closes one session, then applies Entity Framework
 * migrations.
 */
#region

using System;
using System.Data.SqlClient;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Admin.Layers;
using App.Errors;
using App.Layers;
using CydeTia.Helpers;
using ConnectionAdmin;
using EnumDescriptions;
using Hosting;
using IdentityAuth;
using Licensing3;
using NHibernate.Cfg;
using SettingsAccess;
using TileRendering;

#endregion

namespace CydeTia.Controllers
{
    [RoutePrefix("Admin")]
    public class AdminAnonymousController : Controller
    {
        internal CatalogManager configStore = new CatalogManager();
        internal EnumHelper dataStore = new EnumHelper();
        internal TileCacheRenderer cacheManager = new TileCacheRenderer();
        internal LayerImporter routeRegistry = new LayerImporter();
        private LicenseGate licenseGate = new LicenseGate();
        private IdentityTokenClient tokenClient = new IdentityTokenClient();
        private SettingsStore settingsStore = new SettingsStore();

        [HttpGet]
        [Route("ResetApp")]
        public ActionResult ResetApp()
        {
            if (Request.IsLocal && Request.Url.Host == "localhost")
            {
                UpdateDatabase("Drop-Database");

                new ConnectionManager2().SeedDefaultConnection();

                settingsStore.SetSetting("HasAdminSeed", "false");
                settingsStore.SetSetting("HasMachineAdminSeed", "false");

                new TileCacheRenderer().ClearCache();

                HostConfigLoader.ResetHostConfig();

                var s = new DirectoryHelper();
                s.DeleteDirectory(Path.Combine(HttpRuntime.AppDomainAppPath, "GeoEventServer.db"));
                s.DeleteDirectory(Path.Combine(HttpRuntime.AppDomainAppPath, "GeoEventServerIS.db"));
            }
            else
            {
                // The message names the rejected host, for example "example.org is not a
                // 'localhost' !. Delete operation can not be handled".
                throw new UnsupportedServerException(String.Format("{0} is not a 'localhost' !. Delete operation can not be handled", Request.Url.Host));
            }

            return Json("CydeTia was reset", JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// An empty Route combined with the prefix maps Index to "Admin" itself, and it carries no
        /// AdminAuthorize.
        /// </summary>
        [Route]
        [AcceptVerbs("GET", "POST")]
        public ActionResult Index()
        {
            return View("Index");
        }


        [Route("UpdateDatabase")]
        [AcceptVerbs("GET", "POST")]
        [AdminAuthorize]
        public ActionResult UpdateDatabase()
        {
            UpdateDatabase("Update-Database");
            return Json("Database Updated", JsonRequestBehavior.AllowGet);
        }

        private void UpdateDatabase(string command)
        {
            var cf = new Configuration();
            cf.Configure();

            cf.SetProperty(NHibernate.Cfg.Environment.ConnectionString, command);
            // The value is in seconds, so long schema statements get about sixteen minutes.
            cf.SetProperty(NHibernate.Cfg.Environment.CommandTimeout, 1000.ToString());
            // Throws NullReferenceException when "CydeTiaConnectionString" is absent; only source,
            // catalog, user id and password are carried over, so any other options are dropped.
            var connectionStringBuilder = new SqlConnectionStringBuilder(System.Configuration.ConfigurationManager.ConnectionStrings["CydeTiaConnectionString"].ConnectionString);
            var connectionStringConfig = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3}", new object[]
                {
                    connectionStringBuilder.DataSource,
                    connectionStringBuilder.InitialCatalog,
                    connectionStringBuilder.UserID,
                    connectionStringBuilder.Password
                });
            cf.SetProperty(NHibernate.Cfg.Environment.ConnectionProvider, connectionStringConfig);
            // With AppDomainAppPath "C:\site\" this yields "C:\site\bin\Mapping\"; GetFiles throws
            // if that folder does not exist.
            var direct = new DirectoryInfo(string.Format("{0}bin{1}", HttpRuntime.AppDomainAppPath, "\\Mapping\\"));
            var fileList = direct.GetFiles("*.xml").Select(f => f.FullName).ToList();
            foreach (var file in fileList)
            {
                cf.AddXmlFile(file);
            }

            // Building the factory and opening one session makes the mappings and connection
            // settings load now; the session is closed immediately.
            cf.BuildSessionFactory().OpenSession().Close();

            // With automatic migrations off, Update applies only the explicit migrations known to
            // Configuration2, whichever command the caller passed.
            var migrator = new DbMigrator(new MigrationConfig.Configuration2() { AutomaticMigrationsEnabled = false });
            migrator.Update();
        }
    }
}
