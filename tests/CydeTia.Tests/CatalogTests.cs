/*
 * Integration tests that fetch the running site's REST directory over HTTP and check its folder,
 * service and layer listings as JSON, pretty JSON, JSONP and HTML, plus its not-found and
 * disabled-catalog answers. Each request goes through Text, which fails the test unless the status
 * is 200 and then returns the body, and the shared sample service comes from Fixtures.Samples.
 * Some tests reorder the catalog's layer rows, add temporary layers or switch the catalog off. For
 * that reason the class joins the non-parallel collection defined beside it, so no other test in
 * that collection runs while the catalog is changing.
 */
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Tests that change site-wide settings or the catalog run in this collection, alone (after the parallel ones).
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class SequentialCollection
    {
        /// <summary>
        /// The constant is used both as the CollectionDefinition key and in the Collection
        /// attribute, so the two sides always match.
        /// </summary>
        public const string Name = "Site-wide settings";
    }

    // The ArcGIS REST directory (folders, services, layers, info) as HTML, JSON, pretty JSON and JSONP.
    [Collection(SequentialCollection.Name)]
    public class CatalogTests
    {
        /// <summary>
        /// Makes a new client for each call and disposes it, blocks on the async calls with
        /// .Result, and asserts 200 before reading the body, so callers only ever get the text of a
        /// successful response.
        /// </summary>
        private static string Text(string url)
        {
            using (var client = Site.Client())
            {
                var response = client.GetAsync(url).Result;
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        [Fact]
        public void FoldersServicesAndLayersAreBrowsedAsJson()
        {
            var samples = Fixtures.Samples;
            // The root listing's folders array must include Samples.
            Assert.Contains("Samples", JObject.Parse(Text("cydetia/rest/services?f=json"))["folders"].Values<string>());

            // f=pjson asks for pretty JSON; the newline check below is what tells it apart from
            // the one-line f=json output.
            string folder = Text("cydetia/rest/services/Samples?f=pjson");
            Assert.Contains("\n", folder);
            Assert.Contains(JObject.Parse(folder)["services"], s => (string)s["name"] == "Samples/Cities" && (string)s["type"] == "MapServer");

            var service = JObject.Parse(Text(samples.ServiceUrl + "?f=json"));
            // The names are sorted before comparing, so the check does not depend on the order the
            // service lists its layers in.
            Assert.Equal(new[] { SampleData.CitiesTable, SampleData.RegionsTable }, service["layers"].Select(l => (string)l["name"]).OrderBy(n => n));
            // 102100 is the Web Mercator well-known id the map service must report.
            Assert.Equal(102100, (int)service["spatialReference"]["wkid"]);

            var cities = JObject.Parse(Text(samples.CitiesUrl + "?f=json"));
            Assert.Equal("esriGeometryPoint", (string)cities["geometryType"]);
            Assert.Contains(cities["fields"], f => (string)f["name"] == "population");
            Assert.Equal("esriGeometryPolygon", (string)JObject.Parse(Text(samples.RegionsUrl + "?f=json"))["geometryType"]);

            // With a callback parameter, the JSON comes wrapped in a guard that calls the named
            // function only if it exists.
            string jsonp = Text(samples.ServiceUrl + "/Layers?f=json&callback=show");
            Assert.StartsWith("if (typeof show == 'function') { show({\"layers\":", jsonp);

            Assert.Equal("10.63", (string)JObject.Parse(Text("cydetia/rest/info?f=json"))["currentVersion"]);
        }

        [Fact]
        public void LayerNumbersStayAfterASettingsChangeAndARestart()
        {
            var samples = Fixtures.Samples;
            // Renders the layer list as "id:name" pairs joined by commas, so any change in
            // numbering or naming shows up as a different string.
            string Layers() => string.Join(",", JObject.Parse(Text(samples.ServiceUrl + "?f=json"))["layers"].Select(l => l["id"] + ":" + l["name"]));
            string before = Layers();
            using (var db = Fixtures.OpenDefaultDatabase(samples.DefaultConnection))
                // the catalog's layer rows kept in another order than their ids, as PostgreSQL keeps updated rows
                Fixtures.Execute(db, "drop index if exists layer_id_desc; create index layer_id_desc on layer (id desc); cluster layer using layer_id_desc; drop index layer_id_desc");
            // Turning the add-event setting on and then off again leaves its value as it was, but
            // still writes a settings change to the catalog, which the numbering must survive.
            foreach (bool enabled in new[] { true, false })
                Fixtures.PostJson(samples.Admin, "Admin/UpdateLayerEventSetting", new { layerSetting = new { Id = samples.CitiesLayerId, SignalRIsAddEventEnabled = enabled } });
            // and a layer whose geometry field is left out of its fields
            using (var layer = new TemporaryLayer("no_geometry_field", "create table no_geometry_field (id serial primary key, name varchar(20), geom geometry); insert into no_geometry_field (name, geom) values ('a', 'SRID=4326;POINT(1 2)')"))
            {
                // The full field list is posted back with only the geometry field's IsIncluded
                // flag changed.
                var fields = (JArray)Fixtures.Get(samples.Admin, "Field/GetFields/" + layer.LayerId)["Fields"];
                fields.Single(f => (string)f["Name"] == "geom")["IsIncluded"] = false;
                Fixtures.PostJson(samples.Admin, "Field/PostField", new { fields, layerId = layer.LayerId, isSupportTime = false, filterExpression = "" });
                // After the restart, the layer list read while the temporary layer still exists
                // must equal the one taken before any of these changes.
                Site.Restart();
                Assert.Equal(before, Layers());
            }
            Assert.Equal("0:" + SampleData.CitiesTable + ",1:" + SampleData.RegionsTable, Layers()); // numbered in catalog id order
        }

        [Fact]
        public void APublishedLayerAndItsServiceHaveTheExtentOfTheStoredRows()
        {
            // Three points in SRID 4326, spread from about 1.9 to 12.5 east and 41.3 to 52 north.
            using (var layer = new TemporaryLayer("extent_points", "create table extent_points (id serial primary key, name varchar(20), geom geometry); " +
                "insert into extent_points (name, geom) values ('a', 'SRID=4326;POINT(1.9 41.3)'), ('b', 'SRID=4326;POINT(12.5 45.2)'), ('c', 'SRID=4326;POINT(5 52)')"))
            {
                var stored = new double[4]; // the rows' box in metres, as publishing left them
                using (var db = Fixtures.OpenDefaultDatabase(Fixtures.Samples.DefaultConnection))
                using (var reader = new Npgsql.NpgsqlCommand("select min(ST_X(geom)), min(ST_Y(geom)), max(ST_X(geom)), max(ST_Y(geom)) from extent_points", db).ExecuteReader())
                {
                    // The single row holds xmin, ymin, xmax and ymax in that column order, which
                    // is the same order as the keys compared below.
                    reader.Read();
                    for (int i = 0; i < 4; i++)
                        stored[i] = reader.GetDouble(i);
                }
                // In degrees x is at most 180, so an xmax above a million shows the points were
                // stored transformed.
                Assert.True(stored[2] > 1000000); // metres
                var service = JObject.Parse(Text(layer.ServiceUrl + "?f=json"));
                // The layer's extent and the service's full and initial extents must all equal the
                // stored box; a missing key reads as 0 and so fails the match.
                foreach (var extent in new[] { JObject.Parse(Text(layer.ServiceUrl + "/0?f=json"))["extent"], service["fullExtent"], service["initialExtent"] })
                    Assert.Equal(stored, new[] { "xmin", "ymin", "xmax", "ymax" }.Select(k => (double?)extent[k] ?? 0));

                // the tiles of that box at level 6 (626 km wide): columns 32-34, rows 21-23
                var status = JObject.Parse(Text("Export/CurrentTilesStatuses/" + layer.ServiceId))["TilesStatuses"].Single(t => (int)t["Level"] == 6);
                // Three columns by three rows gives 9 tiles at level 6.
                Assert.Equal(9, (double)status["TotalTiles"]);
            }
        }

        [Fact]
        public void DirectoryPagesAreHtmlWithLinksDown()
        {
            var samples = Fixtures.Samples;
            // Each directory page links to the next level down: the root to the folder, the folder
            // to the service, and the service to its layers by index.
            Assert.Contains("href=\"/cydetia/rest/services/Samples\"", Text("cydetia/rest/services"));
            Assert.Contains("href=\"/cydetia/rest/services/Samples/Cities/MapServer\"", Text("cydetia/rest/services/Samples"));
            Assert.Contains("/MapServer/" + samples.CitiesIndex + "\">" + SampleData.CitiesTable, Text(samples.ServiceUrl));
            Assert.Contains("Geometry Type: esriGeometryPolygon", Text(samples.ServiceUrl + "/Layers"));
            Assert.Contains("<h2>Layer: " + SampleData.RegionsTable, Text(samples.RegionsUrl));
        }

        [Fact]
        public void UnknownFolderOrLayerIsNotFound()
        {
            var samples = Fixtures.Samples;
            using (var client = Site.Client())
            {
                // An unknown folder and a layer index of 99 both give 404.
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("cydetia/rest/services/Nowhere?f=json").Result.StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync(samples.ServiceUrl + "/99?f=json").Result.StatusCode);
            }
        }

        [Fact]
        public void DisabledCatalogIsRefused()
        {
            var samples = Fixtures.Samples;
            using (var admin = Fixtures.Admin())
            using (var anonymous = Site.Client())
            {
                // The finally block switches the catalog back on even if an assertion fails,
                // because the setting is site-wide and the other tests rely on the catalog being
                // on.
                try
                {
                    Fixtures.Post(admin, "Admin/UpdateIsCatalogDisabled", ("isCatalogDisabled", "true"));
                    Assert.True((bool)Fixtures.Get(admin, "Admin/GetOtherSetting")["IsCatalogDisabled"]);
                    // Anonymous requests are only checked to fail; their status code is not
                    // pinned.
                    Assert.False(anonymous.GetAsync("cydetia/rest/services?f=json").Result.IsSuccessStatusCode);
                    Assert.False(anonymous.GetAsync(samples.ServiceUrl + "?f=json").Result.IsSuccessStatusCode);
                    // While the catalog is disabled, even the admin client gets 403 from the info
                    // endpoint.
                    Assert.Equal(HttpStatusCode.Forbidden, admin.GetAsync("cydetia/rest/info?f=json").Result.StatusCode);
                }
                finally
                {
                    Fixtures.Post(admin, "Admin/UpdateIsCatalogDisabled", ("isCatalogDisabled", "false"));
                }
                // The same anonymous client gets 200 again once the setting is switched back,
                // which shows the change can be undone.
                Assert.Equal(HttpStatusCode.OK, anonymous.GetAsync("cydetia/rest/services?f=json").Result.StatusCode);
            }
        }
    }
}
