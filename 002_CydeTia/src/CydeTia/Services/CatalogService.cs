/*
 * Builds a one-placemark KML description of a service and packs it as a KMZ archive in a memory
 * stream. GenerateKmz first builds the Kml object model, then serializes it to UTF-8 XML. It
 * reloads that XML through SharpKml's KmlFile and wraps the result in a KmzFile, which is saved to
 * a new stream.
 */
using System.IO;
using System.Text;
using CydeTia.Models;
using SharpKml.Dom;
using Link = SharpKml.Dom.Atom.Link;
using SharpKml.Engine;
using SharpKml.Base;

namespace CydeTia.Services
{
    class CatalogService
    {
        /// <summary>
        /// The stream is returned at position 0, ready to read, and belongs to the caller.
        /// </summary>
        internal MemoryStream GenerateKmz(string folder, ServiceBase service, System.Uri currentPath)
        {
            var kml = _createKml(folder, service, currentPath);
            var kmz = _convertToKmz(kml);
            return kmz;
        }

        private Kml _createKml(string folder, ServiceBase service, System.Uri currentPath)
        {
            var document = new Document
            {
                Name = string.Format("{0} ({1})", service.Name, service.Type),
                AtomLink = new Link
                {
                    MediaType = "text/html",
                    Href = new System.Uri(currentPath.GetLeftPart(System.UriPartial.Path)),
                    Relation = "alternate"
                }
            };

            // The placemark reuses the document name and carries the service description as its
            // snippet, with an empty description body.
            var placeMark = new Placemark
            {
                Name = document.Name,
                Snippet = new Snippet
                {
                    Text = service.description
                },
                Description = new Description
                {
                    Text = "",
                },
            };

            document.AddFeature(placeMark);

            return new Kml
            {
                Feature = document
            };
        }

        private MemoryStream _convertToKmz(Kml kml)
        {
            // KmzFile.Create takes a KmlFile, so the Kml element is serialized and parsed back
            // before packaging.
            var kmlFile = KmlFile.Load(_getKmlStream(kml));
            var kmz = KmzFile.Create(kmlFile);

            var stream = new MemoryStream();
            kmz.Save(stream);
            // Save leaves the position at the end; without rewinding, a reader would get no bytes.
            stream.Position = 0;
            return stream;
        }

        private MemoryStream _getKmlStream(Kml kml)
        {
            var serializer = new Serializer();
            serializer.Serialize(kml);
            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }

    }
}
