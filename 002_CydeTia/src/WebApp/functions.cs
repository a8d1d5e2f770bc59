using System.Collections.Generic;

namespace CydeTia.Configs
{
    /// <summary>
    /// Holds the service configs and folders of a host configuration.
    /// </summary>
    public class HostConfig
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HostConfig"/> class.
        /// </summary>
        public HostConfig()
        {
            // Both lists start empty rather than null, so a new config can be enumerated at once.
            // The public setters can still replace them with null.
            this.ServiceConfigs = new List<ServiceConfig>();
            this.Folders = new List<CydeTia.Models.AdminViewModels.Folder>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the service configs.
        /// </summary>
        /// <value>
        /// The service configs.
        /// </value>
        public List<ServiceConfig> ServiceConfigs { get; set; }

        /// <summary>
        /// Gets or sets the folders.
        /// </summary>
        /// <value>
        /// The folders.
        /// </value>
        public List<CydeTia.Models.AdminViewModels.Folder> Folders { get; set; }

        #endregion
    }
}
