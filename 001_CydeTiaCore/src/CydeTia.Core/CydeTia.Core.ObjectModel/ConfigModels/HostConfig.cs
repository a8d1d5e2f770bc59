/*
 * Holds the service settings and folder list for a host; both lists start empty rather than null.
 */
using System.Collections.Generic;
using CydeTia.Models.AdminViewModels;

namespace CydeTia.Configs
{
    public class HostConfig
    {
        public List<ServiceConfig> ServiceConfigs
        {
            get;
            set;
        }

        public List<Folder> Folders
        {
            get;
            set;
        }

        /// <summary>
        /// Callers can add to either list without a null check.
        /// </summary>
        public HostConfig()
        {
            ServiceConfigs = new List<ServiceConfig>();
            Folders = new List<Folder>();
        }
    }
}
