/*
 * Builds a Catalog for one folder from the host configuration. It takes the services whose Folder
 * matches the name, ignoring case, and converts them with Adapter.ToServiceJsList.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CydeTia.Configs;
using CydeTia.Adapters;
using CydeTia.Models;
using Licensing2;
using System;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public static class CatalogHelper
    {
        static CatalogHelper()
        {
            LicenseManager.Validate(typeof(CatalogHelper));
        }

        public static Catalog GetCatalog(string folderName)
        {
            HostConfig hostConfig = Singleton.GetHostConfig();
            Catalog catalog = new Catalog();
            // The list of folder names is filled only for the empty name, which stands for the
            // root; an empty name matches services whose Folder is also empty.
            if (folderName == String.Empty)
                catalog.folders = hostConfig.Folders.Select(f => f.Name).ToList();
            // Both sides are upper-cased, so "Maps" matches a service in folder "MAPS".
            IEnumerable<ServiceConfig> scs = hostConfig.ServiceConfigs.Where(sc => sc.Folder.ToUpper() == folderName.ToUpper());
            catalog.services = Adapter.ToServiceJsList(scs);
            return catalog;
        }
    }
}
