/*
 * Integration tests that drive a running site over HTTP. They publish a sample table once as an
 * OData-enabled layer, then check the OData service document, metadata, query options and key
 * lookups. They also check that a failing request is written to the site's error log and that
 * responses are gzip-compressed only when the client asks for it. Every test first forces the
 * shared lazy publication, so whichever test runs first creates the table and layer and the others
 * reuse them.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Web API start-up (WebApiConfig.Register): CORS from the catalog's origin domains, gzip, Elmah's exception logger,
    // and the OData feed of a layer published with OData enabled.
    public class WebApiTests
    {
        /// <summary>
        /// Serves as both the database table name and the layer name, so the OData entity set and
        /// entity type carry this name too.
        /// </summary>
        private const string Table = "odata_places";

        // Places Place01..Place12 (population i * 1000) published with isODataEnabled in a service of their own (Samples/Places).
        private static readonly Lazy<bool> published = new Lazy<bool>(() =>
        {
            var samples = Fixtures.Samples;
            // Row i becomes name PlaceNN, population i * 1000 and point (i, 45); for example i = 3
            // gives Place03, 3000, POINT(3 45), which the key test reads back.
            using (var db = Fixtures.OpenDefaultDatabase(samples.DefaultConnection))
                SampleData.CreateTable(db, Table, Enumerable.Range(1, 12).Select(i => ("Place" + i.ToString("00"), i * 1000, "POINT(" + i + " 45)")));
            // Each folder's Nodes are services and each service's Nodes are its layers; both
            // lookups below rely on that nesting.
            var folder = Fixtures.Get(samples.Admin, "Admin/GetMetadataTree")["MetadataTree"].First(f => (int)f["Id"] == samples.FolderId);
            var service = folder["Nodes"].FirstOrDefault(s => (string)s["Name"] == "Places");
            // Reuses a service named Places if one exists, otherwise creates an anonymous
            // MapServer service on the default connection and takes the new Id from the response's
            // ServiceConfig.
            int serviceId = service != null ? (int)service["Id"]
                : (int)Fixtures.Post(samples.Admin, "Admin/PostService", ("Name", "Places"), ("FolderId", samples.FolderId.ToString()),
                    ("ConnectionId", (string)samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"), ("IsAllowAnonymous", "true"),
                    ("MaxRecordCount", "1000"))["ServiceConfig"]["Id"];
            // Generates the layer only when the service is new or has no layer named after the
            // table, so reruns add no duplicates; a reported error fails publication.
            if (service == null || !service["Nodes"].Any(l => (string)l["Name"] == Table))
                Assert.False((bool)Fixtures.Post(samples.Admin, "Admin/GenerateHibernateConfig", ("serviceId", serviceId.ToString()),
                    ("layerName", Table), ("TableName", Table), ("isODataEnabled", "true"))["IsError"]);
            return true;
        });

        /// <summary>
        /// The path is appended as is, so "" yields the service document and "/odata_places(3)" an
        /// entity by key.
        /// </summary>
        private static JObject OData(HttpClient client, string path) => Fixtures.Get(client, "api/od/layers" + path);

        [Fact]
        public void ODataFeedListsTheLayerAndAnswersQueryOptionsAndKeys()
        {
            Assert.True(published.Value);
            using (var client = Site.Client())
            {
                var serviceDocument = OData(client, "");
                Assert.Contains(serviceDocument["value"], s => (string)s["name"] == Table);
                Assert.DoesNotContain(serviceDocument["value"], s => (string)s["name"] == SampleData.CitiesTable); // not OData-enabled

                // The service document's @odata.context is the metadata URL, fetched as raw XML
                // rather than JSON.
                string metadataUrl = (string)serviceDocument["@odata.context"];
                string metadata = client.GetStringAsync(metadataUrl).Result;
                Assert.Contains("<EntityType Name=\"" + Table + "\">", metadata);
                Assert.Contains("<Property Name=\"population\" Type=\"Edm.Int32\" />", metadata);

                // population > 5000 keeps Place06..Place12; descending by name gives Place12,
                // Place11, Place10, ...; skipping one and taking two leaves Place11 and Place10.
                var page = OData(client, "/" + Table + "?$filter=population gt 5000&$orderby=name desc&$skip=1&$top=2");
                Assert.Equal(new[] { "Place11", "Place10" }, page["value"].Select(e => (string)e["name"]));

                var entity = OData(client, "/" + Table + "(3)");
                Assert.Equal("Place03", (string)entity["name"]);
                // The geometry comes back as GeoJSON; coordinates are rounded to six places before
                // comparing with (3, 45).
                Assert.Equal(new[] { 3.0, 45.0 }, entity["geom"]["coordinates"].Select(c => Math.Round((double)c, 6)));
                Assert.Equal(3000, (int)OData(client, "/" + Table + "(3)/population")["value"]);
                // Key 99 lies beyond the twelve rows, so 404 is expected.
                Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("api/od/layers/" + Table + "(99)").Result.StatusCode);
            }
        }

        [Fact]
        public void AnExceptionInAWebApiRequestIsLogged()
        {
            Assert.True(published.Value);
            using (var client = Site.Client())
            {
                // A where clause that the layer query refuses (the semicolon): Web API answers 500.
                string url = Fixtures.Samples.CitiesUrl + "/query?f=json&where=id%3D" + new Random().Next(100000, 999999) + "%3B";
                // The random six-digit id makes this URL unique to the run, so finding it in the
                // shared log shows that this request was logged and not an earlier one.
                Assert.Equal(HttpStatusCode.InternalServerError, client.GetAsync(url).Result.StatusCode);
                string log = File.ReadAllText(SiteFile("App_Data/errors.log"));
                Assert.Contains("Request: GET " + url, log);
            }
        }

        [Fact]
        public void ResponsesAreGzippedWhenAccepted()
        {
            Assert.True(published.Value);
            using (var client = Site.Client())
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "api/od/layers/" + Table);
                // Only this request opts into gzip; the plain request at the end must come back
                // with no content encoding.
                request.Headers.AcceptEncoding.ParseAdd("gzip");
                var response = client.SendAsync(request).Result;
                Assert.Equal("gzip", response.Content.Headers.ContentEncoding.Single());
                // The header still reads gzip, so the body is inflated here; an unfiltered feed
                // holds all twelve rows.
                using (var reader = new StreamReader(new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)))
                    Assert.Equal(12, JObject.Parse(reader.ReadToEnd())["value"].Count());

                Assert.Empty(client.GetAsync("api/od/layers/" + Table).Result.Content.Headers.ContentEncoding);
            }
        }

        // A file of the running site (.run/site of this checkout).
        private static string SiteFile(string path)
        {
            // Walks up from the test binaries' folder until a parent contains .run/site, so the
            // tests work at any build output depth; reaching the root throws.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string site = Path.Combine(dir.FullName, ".run", "site");
                if (Directory.Exists(site))
                    return Path.Combine(site, path);
            }
            throw new DirectoryNotFoundException(".run/site not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
