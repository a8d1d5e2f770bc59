using System.IO;
using System.Web;

namespace HostConfigLoading
{
    internal static class LayerConfigProvider
    {
        // The file that describes a layer: HostConfigProvider keeps its layer files in the site's Mappings folder
        // (CreateSessionFactory reads <site>Mappings/*.xml), one <layer name>.xml a layer.
        internal static string GetOldGeoCacheFullPath(string layerName)
        {
            return Path.Combine(string.Format(@"{0}Mappings", HttpRuntime.AppDomainAppPath), layerName + ".xml");
        }
    }
}
