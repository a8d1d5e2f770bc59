/*
 * Collects database connection fields and fills them into ServerHelper's connection-string
 * templates.
 */
using CydeTia.Models;

namespace CydeTia.Core.Models.AdminViewModels
{
    public class DatabaseSettingViewModel
    {
        public string DatabaseType { get; set; }

        public string Host { get; set; }

        public int? Port { get; set; }

        public string InitialDatabase { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Host, database, user and password fill placeholders 0 to 3. Port is not among the
        /// arguments.
        /// </summary>
        public string ConnectionString => string.Format(ServerHelper.ConnectionString, Host, InitialDatabase, UserName, Password);

        /// <summary>
        /// Omits the database name, so host, user and password fill placeholders 0 to 2.
        /// </summary>
        public string ConnectionStringWithoutDb => string.Format(ServerHelper.ConnectionStringWithoutDb, Host, UserName, Password);
    }
}
