/*
 * Checks rendered map images pixel by pixel. Each test fetches a PNG through MapSamples.Png, wraps
 * it in a MapImage with the longitude/latitude box it covers, and compares the colour at known
 * places with the colour the layer's renderer declares. MapSamples.Drawn prepares the fixture
 * service once, lazily, through admin posts, and the map tests read it first so that the drawing
 * settings exist. MapImage turns a longitude/latitude into a pixel by linear interpolation, on
 * plain or Web Mercator axes, and its Latitude gives the edges of tile rows.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Map images of a MapServer service drawn with each layer's renderer: Export, Tile/{z}/{y}/{x} (+ tile cache
    // status), KmzTile.
    public class MapImageTests
    {
        [Fact]
        public void ExportDrawsTheLayersInTheirRendererColoursWhereTheirFeaturesAre()
        {
            var samples = MapSamples.Drawn;
            // The spatial reference is passed as URL-escaped JSON. The same box is tried further
            // down as a plain wkid and again in metres.
            string bbox = "bbox=-10,30,20,60&bboxSR=" + Uri.EscapeDataString("{\"wkid\":4326}") + "&size=400,400&transparent=true";
            // The Export image is laid out in Web Mercator, as the metre bbox below confirms, so
            // latitudes must pass through the Mercator y before they are mapped to rows.
            var map = new MapImage(MapSamples.Png(samples.ServiceUrl + "/Export?" + bbox), -10, 30, 20, 60, mercator: true);

            Assert.Equal(MapSamples.CityColor, map.At(2.3522, 48.8566).ToArgb());                        // Paris
            Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), map.At(7.5, 53.5).ToArgb());          // inside "North"
            Assert.Equal(0, map.At(-8, 58).A);                                                          // no feature: transparent

            // Restricting the layers to the regions layer leaves Paris transparent while the
            // regions fill still shows.
            var regionsOnly = new MapImage(MapSamples.Png(samples.ServiceUrl + "/Export?" + bbox + "&layers=" + samples.RegionsIndex), -10, 30, 20, 60, mercator: true);
            Assert.Equal(0, regionsOnly.At(2.3522, 48.8566).A);
            Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), regionsOnly.At(0, 42).ToArgb());     // inside "South"

            // bboxSR given as a plain wkid, and left out (the bbox then in Web Mercator metres)
            var plainWkid = new MapImage(MapSamples.Png(samples.ServiceUrl + "/Export?bbox=-10,30,20,60&bboxSR=4326&size=400,400&transparent=true"), -10, 30, 20, 60, mercator: true);
            Assert.Equal(MapSamples.CityColor, plainWkid.At(2.3522, 48.8566).ToArgb());
            // These are the Web Mercator metres of -10,30,20,60. For example, x = 6378137 × (-10 ×
            // π/180) ≈ -1113194.9 and y(30°) = 6378137 × ln(tan 60°) ≈ 3503549.8, so the same
            // pixel checks apply.
            var noSR = new MapImage(MapSamples.Png(samples.ServiceUrl + "/Export?bbox=-1113194.908,3503549.844,2226389.816,8399737.890&size=400,400&transparent=true"), -10, 30, 20, 60, mercator: true);
            Assert.Equal(MapSamples.CityColor, noSR.At(2.3522, 48.8566).ToArgb());
        }

        [Fact]
        public void TileIsTheMapOfItsWebMercatorCellAndIsCountedInTheCacheStatus()
        {
            var samples = MapSamples.Drawn;
            // tile 4/5/8: longitudes 0..22.5, latitudes 40.98..55.78
            double north = MapImage.Latitude(5, 4), south = MapImage.Latitude(6, 4);
            // The path is Tile/{level}/{row}/{column}, so 4/5/8 means level 4, row 5, column 8.
            var tile = new MapImage(MapSamples.Png(samples.ServiceUrl + "/Tile/4/5/8"), 0, south, 22.5, north, mercator: true);
            // Tiles come back 256 pixels wide, unlike the 400-pixel Export requests.
            Assert.Equal(256, tile.Image.Width);
            Assert.Equal(MapSamples.CityColor, tile.At(2.3522, 48.8566).ToArgb());                       // Paris
            Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), tile.At(5, 53.5).ToArgb());

            using (var client = Site.Client())
            {
                // Fetching the tile above must have created at least one cached tile at level 4.
                // Using >= rather than == tolerates tiles that already existed at that level.
                var statuses = JObject.Parse(client.GetStringAsync("Export/CurrentTilesStatuses/" + samples.ServiceId).Result)["TilesStatuses"];
                Assert.True((int)statuses.Single(s => (int)s["Level"] == 4)["TilesCreated"] >= 1);
            }
        }

        [Fact]
        public void KmzTileIsAGroundOverlayOfTheTileOverItsLatitudeLongitudeBox()
        {
            var samples = MapSamples.Drawn;
            using (var client = Site.Client())
            using (var zip = new ZipArchive(new MemoryStream(client.GetByteArrayAsync(samples.ServiceUrl + "/KmzTile").Result)))
            {
                XNamespace kml = "http://www.opengis.net/kml/2.2";
                var doc = XDocument.Load(zip.GetEntry("doc.kml").Open());
                // The KMZ holds exactly one LatLonAltBox and one href. The href is the name of an
                // entry in the same zip, which GetEntry must find.
                var box = doc.Descendants(kml + "LatLonAltBox").Single();
                string image = (string)doc.Descendants(kml + "href").Single();
                Assert.NotNull(zip.GetEntry(image));

                // the tile it exports: level 9, row 227, column 35
                Assert.Equal(-155.390625, (double)box.Element(kml + "west"), 6);
                Assert.Equal(-154.6875, (double)box.Element(kml + "east"), 6);
                Assert.Equal(MapImage.Latitude(227, 9), (double)box.Element(kml + "north"), 6);
                Assert.Equal(MapImage.Latitude(228, 9), (double)box.Element(kml + "south"), 6);
            }
        }

        [Fact]
        public void ExportOfAServiceThatIsNotPublishedIsAnError()
        {
            using (var client = Site.Client())
            {
                // No service named NoSuchService is published in the Samples folder, so the
                // request fails with that text in its body.
                var response = client.GetAsync("cydetia/rest/services/Samples/NoSuchService/MapServer/Export?bbox=0,0,1,1&bboxSR=102100").Result;
                Assert.False(response.IsSuccessStatusCode);
                Assert.Contains("Service not found.", response.Content.ReadAsStringAsync().Result);
            }
        }
    }

    // The fixture service made ready for maps once, through the admin jobs: a renderer the server can draw on its point
    // layer (a published point layer gets a picture marker without an image, which only a web client draws), WMS
    // enabled on the service, a popup template on the regions layer (WMS GetFeatureInfo answers with it).
    public static class MapSamples
    {
        /// <summary>
        /// Opaque red as a signed ARGB int, matching the [255,0,0,255] colour the renderer below
        /// gives the city symbol. unchecked is needed because 0xFFFF0000 exceeds int.MaxValue.
        /// </summary>
        public const int CityColor = unchecked((int)0xFFFF0000);

        /// <summary>
        /// Lazy runs these admin posts once per process, on first access, and by default
        /// thread-safely, so tests may reach Drawn in any order. An exception thrown here is cached
        /// and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<SampleData> drawn = new Lazy<SampleData>(() =>
        {
            var samples = Fixtures.Samples;
            // A simple renderer drawing each city as a red circle of size 9 with a red outline, so
            // city pixels come out as CityColor.
            string drawing = "{\"renderer\":{\"type\":\"simple\",\"symbol\":{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[255,0,0,255],\"size\":9,\"outline\":{\"color\":[255,0,0,255],\"width\":1}}}}";
            var saved = Fixtures.Post(samples.Admin, "Renderer/PostRenderer", ("drawing", drawing), ("layerId", samples.CitiesLayerId.ToString()), ("layerVisibleRange", "0"));
            Assert.False((bool)saved["Error"], saved.ToString());
            // Posts the service again with its existing Id and settings plus IsWMSEnabled, and the
            // returned ServiceConfig must report the flag as true.
            var service = Fixtures.Post(samples.Admin, "Admin/PostService", ("Id", samples.ServiceId.ToString()), ("Name", SampleData.ServiceName),
                ("FolderId", samples.FolderId.ToString()), ("ConnectionId", (string)samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"),
                ("IsAllowAnonymous", "true"), ("MaxRecordCount", "1000"), ("IsWMSEnabled", "true"));
            Assert.True((bool?)service["ServiceConfig"]?["IsWMSEnabled"] == true, service.ToString());
            // With the template "Region {name}", GetFeatureInfo answers e.g. "Region North" for a
            // region whose name is North.
            var popup = Fixtures.Post(samples.Admin, "Admin/UpdatePopupContent", ("Id", samples.RegionsLayerId.ToString()), ("PopupType", "0"), ("PopupContent", "Region {name}"));
            Assert.False((bool)popup["IsError"], popup.ToString());
            return samples;
        });

        public static SampleData Drawn => drawn.Value;

        /// <summary>The fill colour of a polygon layer's simple renderer, as the layer's REST description gives it.</summary>
        public static int FillColor(string layerUrl)
        {
            using (var client = Site.Client())
            {
                // The renderer colour is an [R,G,B,A] array, so index 3 is alpha. For example
                // [0,128,0,255] becomes the opaque ARGB 0xFF008000, comparable with a pixel's
                // ToArgb.
                var color = JObject.Parse(client.GetStringAsync(layerUrl + "?f=json").Result)["drawingInfo"]["renderer"]["symbol"]["color"];
                return Color.FromArgb((int)color[3], (int)color[0], (int)color[1], (int)color[2]).ToArgb();
            }
        }

        /// <summary>
        /// Returns the body only for a 200 response of type image/png. Otherwise the assertion
        /// message shows the status and up to 1500 bytes of the body decoded as UTF-8.
        /// </summary>
        public static byte[] Png(string url)
        {
            using (var client = Site.Client())
            {
                var response = client.GetAsync(url).Result;
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                Assert.True(response.StatusCode == HttpStatusCode.OK && response.Content.Headers.ContentType.MediaType == "image/png",
                    url + " answered " + (int)response.StatusCode + ": " + System.Text.Encoding.UTF8.GetString(body.Take(1500).ToArray()));
                return body;
            }
        }
    }

    // A map image with the longitude/latitude box it shows (Web Mercator or plain longitude/latitude axes).
    public sealed class MapImage
    {
        public readonly Bitmap Image;
        /// <summary>
        /// minX and maxX are longitudes. minY and maxY are already in the unit Y produces, Mercator
        /// y or plain latitude, so At only interpolates linearly.
        /// </summary>
        private readonly double minX, minY, maxX, maxY;
        private readonly bool mercator;

        public MapImage(byte[] png, double west, double south, double east, double north, bool mercator)
        {
            Image = new Bitmap(new MemoryStream(png));
            this.mercator = mercator;
            minX = west; maxX = east;
            minY = Y(south); maxY = Y(north);
        }

        public Color At(double lon, double lat)
        {
            // Longitude maps linearly onto columns. For example, in a 400-pixel image spanning
            // -10..20, longitude 2.3522 gives (12.3522/30) × 400 = 164. A point exactly on the
            // east edge gives Width, which GetPixel throws on.
            int px = (int)((lon - minX) / (maxX - minX) * Image.Width);
            // Rows are counted down from maxY because image y grows downward. For example, on
            // plain axes 30..60 with 300 rows, latitude 48.8566 gives (60 − 48.8566)/30 × 300 =
            // 111.
            int py = (int)((maxY - Y(lat)) / (maxY - minY) * Image.Height);
            return Image.GetPixel(px, py);
        }

        /// <summary>
        /// The Mercator y is ln(tan(π/4 + φ/2)), where lat·π/360 is φ/2 in radians. The earth
        /// radius is left out because it cancels in the ratios At takes.
        /// </summary>
        private double Y(double lat) => mercator ? Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360)) : lat;

        /// <summary>Latitude of the top edge of a Web Mercator tile row.</summary>
        public static double Latitude(int row, int level) => Math.Atan(Math.Sinh(Math.PI * (1 - 2.0 * row / (1 << level)))) * 180 / Math.PI;
    }
}
