/*
 * Builds the catalog for one folder from the host configuration: folder names are listed only at
 * the root, and services are those whose folder matches.
 */
using System.Linq;
using CydeTia.Adapters;
using CydeTia.Models;
using CydeTia.Publishing;

namespace CydeTia.Helpers
{
    static class CatalogHelper
    {
        internal static Catalog GetCatalog(string folderName)
        {
            var hostConfig = Hosting.HostConfigLoader.GetHostConfig();
            Catalog catalog = new Catalog();
            if (folderName == string.Empty)
            {
                catalog.folders = hostConfig.Folders.Select(f => f.Name).ToList();
            }
            // Compared upper-cased, so "Roads" matches "ROADS"; at the root, only services with an
            // empty Folder match.
            var ss = hostConfig.ServiceConfigs.Where(sc => sc.Folder.ToUpper() == folderName.ToUpper());
            catalog.services = ServiceMapper.ToServiceJsList(ss);
            return catalog;
        }
    }
}
