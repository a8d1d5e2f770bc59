/*
 * Builds a small KML document that describes one service and packs it into an in-memory KMZ
 * archive. ExportKmz first calls toKML, which creates a Document holding a single Placemark named
 * after the service. It then calls writeKMZ, which serializes the KML to UTF-8 XML, loads that
 * back as a KmlFile, wraps it in a KmzFile and saves it to a stream.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using CydeTia.Models;
using SharpKml.Dom;
using SharpKml.Engine;
using Point = SharpKml.Dom.Point;
using LatLonAlt = SharpKml.Base.Vector;
using System.Web.Http.ModelBinding;
using SharpKml.Base;

namespace KmlExport
{
   internal class KmlExporter
    {

        internal MemoryStream ExportKmz(String sourceCode, ServiceBase thisLocalService, Uri requestUri)
        {
            Kml kml = toKML(sourceCode, thisLocalService, requestUri);
            return writeKMZ(kml);
        }

        private Kml toKML(String sourceCode, ServiceBase thisLocalService, Uri requestUri)
        {

            Document document = new Document();
            // The name takes the form "<name>.<type>", for example "Roads.MapServer"; the
            // placemark reuses the same name.
            document.Name = string.Format("{0}.{1}", thisLocalService.Name, thisLocalService.Type);
            document.AtomLink = new SharpKml.Dom.Atom.Link
            {
                MediaType = "application/xml",
                Href = new Uri(requestUri.GetLeftPart(UriPartial.Path)),
                Relation = "self"
            };
            // Add a Placemark
            Placemark placemark = new Placemark
            {
                Name = document.Name
            };

            placemark.Snippet = new Snippet
            {
                Text = thisLocalService.description,
            };


            placemark.Description = new Description
            {
                Text = ""
            };


            document.AddFeature(placemark);

            return new Kml()
            {
                Feature = document
            };
        }

        private MemoryStream writeKMZ(Kml kml)
        {

            // KmzFile.Create needs a KmlFile, so the Kml object is serialized and loaded back from
            // a stream first.
            var kmz = KmzFile.Create(KmlFile.Load(toStream(kml)));


            MemoryStream ms = new MemoryStream();
            kmz.Save(ms);
            // Rewinding lets the caller read the archive from its start; at the end position a
            // read would return nothing.
            ms.Position = 0;
            return ms;
        }



        private MemoryStream toStream(Kml kml)
        {
            //Save kml into a stream
            Serializer serializer = new Serializer();
            serializer.Serialize(kml);

            // Serializer.Xml holds the text that Serialize produced, and it is encoded as UTF-8
            // bytes for KmlFile.Load.
            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }



    }
}
