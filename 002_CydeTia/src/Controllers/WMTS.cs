/*
 * Builds two text documents for a service: one is read from a template file and filled with the
 * service name, URL and a block of layer entries, and the other is composed only from format
 * strings. BuildCapabilitiesDocument loads the service config and gets the layer block from
 * BuildLayerEntries, which creates one coordinate transformation and has ApplyExtent reproject
 * each layer's extent corners. License validation runs in the static constructor, before any
 * member is used.
 */
using CydeTia.Configs;
using Localization;
using OSGeo.OSR;
using ServiceLayerManagement;
using System.IO;
using System.Text;
using System.Web;

namespace ServiceCapabilities
{
    [System.ComponentModel.LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class CapabilitiesBuilder
    {
        static CapabilitiesBuilder()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(CapabilitiesBuilder));
        }

        internal MemoryStream BuildCapabilitiesDocument(string owner, string serviceName, string serviceUrl)
        {
            // Closing the reader also closes the FileStream it wraps.
            StreamReader reader = new StreamReader(new FileStream(Path.Combine(HttpContext.Current.Server.MapPath(StringResources.GetString2(23362)), StringResources.GetString2(26492)), FileMode.Open, FileAccess.Read));
            string content = reader.ReadToEnd();
            reader.Close();
            ServiceConfig service = ServiceLayerHelpers.GetServiceConfig(owner, serviceName, StringResources.GetString2(12532));
            string layers = BuildLayerEntries(service);
            // The layer block is inserted before the name and URL replacements, so any of those
            // markers inside the layer entries are filled too.
            content = content.Replace(StringResources.GetString2(26536), layers);
            content = content.Replace(StringResources.GetString2(26560), service.Name);
            content = content.Replace(StringResources.GetString2(23428), serviceUrl);
            return ToStream(content);
        }

        private MemoryStream ToStream(string content)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(content));
        }

        private string BuildLayerEntries(ServiceConfig service)
        {
            string layerTemplate = StringResources.GetString2(26594);
            string layers = "";
            // One transformation between two fixed spatial references is created and reused for
            // every layer.
            CoordinateTransformation transform = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));
            foreach (LayerConfig layer in service.LayerConfigs)
            {
                string entry = layerTemplate.Replace(StringResources.GetString2(25232), layer.Name);
                entry = ApplyExtent(transform, layer.Extent, entry);
                layers += entry;
            }
            return layers;
        }

        private string ApplyExtent(CoordinateTransformation transform, CydeTia.Models.Envelope extent, string entry)
        {
            double xmin = extent.xmin;
            double xmax = extent.xmax;
            double ymin = extent.ymin;
            double ymax = extent.ymax;
            // Only the minimum and maximum corners are transformed, in place through the ref
            // arguments.
            CoordinateTransformFactory.TransformPoint(ref xmin, ref ymin, transform, true);
            CoordinateTransformFactory.TransformPoint(ref xmax, ref ymax, transform, true);
            // InvariantCulture makes the decimal separator a period on any server culture, so 12.5
            // is written as "12.5" and not "12,5".
            entry = entry.Replace(StringResources.GetString2(30616), xmin.ToString(System.Globalization.CultureInfo.InvariantCulture));
            entry = entry.Replace(StringResources.GetString2(30636), xmax.ToString(System.Globalization.CultureInfo.InvariantCulture));
            entry = entry.Replace(StringResources.GetString2(30656), ymin.ToString(System.Globalization.CultureInfo.InvariantCulture));
            entry = entry.Replace(StringResources.GetString2(30676), ymax.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return entry;
        }

        internal MemoryStream BuildServiceDocument(string serviceUrl, string owner)
        {
            // The service URL fills both the first and third format slots, and the result is then
            // wrapped by the outer format string.
            string workspace = string.Format(StringResources.GetString2(30696), serviceUrl, owner, serviceUrl);
            string document = string.Format(StringResources.GetString2(31074), workspace);
            return ToStream(document);
        }
    }
}
