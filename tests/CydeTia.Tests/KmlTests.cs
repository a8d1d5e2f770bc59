/*
 * Tests the KML export over HTTP. Each test fetches a GenerateKml endpoint, unzips the KMZ body
 * with DocKml to read its doc.kml, and queries the result by names in the KML 2.2 namespace. The
 * layer test reads placemark attributes through Data, which looks up an extended-data value by its
 * field name.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // KML/KMZ export of a layer (placemarks with attributes and geometry) and of a service (a network link).
    public class KmlTests
    {
        /// <summary>
        /// Every element query combines this namespace with a local name, because a bare local name
        /// would not match elements that belong to this namespace.
        /// </summary>
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        [Fact]
        public void LayerIsExportedAsKmzOfPlacemarksWithAttributesAndGeometry()
        {
            var response = Site.Client().GetAsync(Areas.LayerUrl + "/GenerateKml").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("application/vnd.google-earth.kml+xml", response.Content.Headers.ContentType.MediaType);
            var placemarks = DocKml(response.Content.ReadAsByteArrayAsync().Result).Descendants(Kml + "Placemark").ToList();

            var alpha = placemarks.Single(p => (string)p.Element(Kml + "name") == "Alpha");
            Assert.Equal("10", Data(alpha, "population"));
            // the polygon back in longitude/latitude
            var corners = alpha.Descendants(Kml + "coordinates").Single().Value.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Split(',').Select(v => System.Math.Round(double.Parse(v, System.Globalization.CultureInfo.InvariantCulture), 6)).ToArray()).ToList();
            // c[0] is longitude and c[1] latitude. Rounding to six decimals above lets these exact
            // comparisons pass when reprojection leaves a tiny error, e.g. 1.9999999 becomes 2.
            Assert.Contains(corners, c => c[0] == 2 && c[1] == 2);
            Assert.Contains(corners, c => c[0] == 0 && c[1] == 0);
            // Beta is matched through its extended-data field called name, not through the
            // placemark's name element.
            Assert.Contains(placemarks, p => Data(p, "name") == "Beta");
        }

        [Fact]
        public void ServiceIsExportedAsKmzOfANetworkLinkAndAMissingLayerIsNotFound()
        {
            var kmz = Site.Client().GetByteArrayAsync(Areas.ServiceUrl + "/GenerateKml?docName=areas").Result;
            var link = DocKml(kmz).Descendants(Kml + "NetworkLink").Single();
            Assert.Equal("areas", (string)link.Element(Kml + "name"));
            Assert.Equal(Areas.ServiceName, (string)link.Element(Kml + "Snippet"));

            // The error body is JSON, and its ExceptionMessage field carries the text checked
            // below.
            var missing = Site.Client().GetAsync(Areas.ServiceUrl + "/99/GenerateKml").Result;
            Assert.False(missing.IsSuccessStatusCode);
            Assert.Equal("Layer not found.", (string)JObject.Parse(missing.Content.ReadAsStringAsync().Result)["ExceptionMessage"]);
        }

        private static XDocument DocKml(byte[] kmz)
        {
            // A KMZ is a zip archive with the KML in the entry doc.kml. XDocument.Load reads the
            // whole entry before the usings dispose the streams.
            using (var zip = new ZipArchive(new MemoryStream(kmz)))
            using (var kml = zip.GetEntry("doc.kml").Open())
                return XDocument.Load(kml);
        }

        /// <summary>
        /// Gives null when no Data element has that name attribute, or when the one found has no
        /// value child. SingleOrDefault throws if two Data elements share the name.
        /// </summary>
        private static string Data(XElement placemark, string name) =>
            (string)placemark.Descendants(Kml + "Data").SingleOrDefault(d => (string)d.Attribute("name") == name)?.Element(Kml + "value");
    }
}
