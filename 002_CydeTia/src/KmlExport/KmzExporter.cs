/*
 * Builds a KML document describing a service model and returns it packaged as an in-memory KMZ
 * stream. ExportKmz first builds the KML object model, then serializes it to UTF-8 XML, loads that
 * XML back as a KmlFile, wraps it in a KmzFile and saves the archive.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using CydeTia.Models;
using LicensingSupport;

using SharpKml.Dom;
using SharpKml.Engine;
using SharpKml.Base;
namespace KmlExport
{
    [LicenseProvider(typeof(HostLicenseProvider))]
    internal class KmzExporter
    {
        static KmzExporter()
        {
            // Runs once, before the class is first used; if validation fails, LicenseManager
            // throws and the type cannot be used.
            LicenseManager.Validate(typeof(KmzExporter));
        }

        internal MemoryStream ExportKmz(string name, ServiceBase model, Uri uri)
        {
            var kml = this.BuildKml(name, model, uri);
            return this.CreateKmz(kml);
        }


        private Kml BuildKml(string name, ServiceBase model, Uri uri)
        {
            Document document = new Document();
            document.Name = string.Format("{0}-{1}", model.Name, model.Type);
            document.AtomLink = new SharpKml.Dom.Atom.Link
            {
                MediaType = "application/vnd.oasis.odata.service",
                Href = new Uri(uri.GetLeftPart(UriPartial.Path)),
                Relation = "alternate"
            };
            Placemark placemark = new Placemark();
            placemark.Name = document.Name;
            placemark.Snippet = new Snippet { Text = model.description };
            placemark.Description = new Description { Text = "" };
            document.AddFeature(placemark);
            Kml kml = new Kml();
            kml.Feature = document;
            return kml;


        }

        private MemoryStream CreateKmz(Kml kml)
        {
            // KmzFile.Create needs a KmlFile, so the object model is passed through its serialized
            // XML.
            KmzFile kmz = KmzFile.Create(KmlFile.Load(SerializeKml(kml)));

            MemoryStream ms = new MemoryStream();
            kmz.Save(ms);
            // The stream is rewound so the caller reads the archive from its first byte.
            ms.Position = 0;
            return ms;
        }
        private MemoryStream SerializeKml(Kml kml)
        {
            Serializer serializer = new Serializer();
            serializer.Serialize(kml);
            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }

    }
}
