/*
 * Builds a KMZ package describing a catalog service: a KML document named after the service and
 * its type, with an Atom alternate link back to the request path and one placemark carrying the
 * service description. The KML is serialized to UTF-8 XML, reloaded as a KmlFile, zipped into a
 * KMZ and returned as an in-memory stream.
 */
using CydeTia.Models;
using System;
using System.Web;
using System.IO;
using System.Text;
using SharpKml.Engine;
using SharpKml.Dom;
using SharpKml.Base;

namespace CydeTia.Services
{
    public class CatalogService
    {
        public MemoryStream GenerateKmz(string folder, ServiceBase service, Uri currentPath)
        {
            var kml = _generateKml(service, currentPath);
            return _generateKmz(kml);
        }

        private SharpKml.Dom.Kml _generateKml(ServiceBase service, Uri currentPath)
        {
            var doc = new Document()
            {
                Name = service.Name + " (" + service.Type + ")",
                AtomLink = new SharpKml.Dom.Atom.Link
                {
                    MediaType = "rest/services",
                    Href = new Uri(currentPath.GetLeftPart(UriPartial.Path)),
                    Relation = "alternate"
                }
            };
            var rootDoc = doc;

            rootDoc.AddFeature(new Placemark()
            {
                Name = rootDoc.Name,
                Snippet = new Snippet { Text = service.description },
                Description = new Description { Text = string.Empty }
            });
            return new SharpKml.Dom.Kml() { Feature = rootDoc };
        }

        private MemoryStream _generateKmz(SharpKml.Dom.Kml kml)
        {
            var outputFile = KmzFile.Create(KmlFile.Load(_kmlToString(kml)));

            MemoryStream outputStream = new MemoryStream();
            {
                outputFile.Save(outputStream);
                // Rewound to 0 so the caller reads the package from its start.
                outputStream.Position = 0;

                return outputStream;
            }
        }

        private MemoryStream _kmlToString(SharpKml.Dom.Kml kml)
        {
            var serializer = new Serializer();
            serializer.Serialize(kml);

            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }
    }
}
