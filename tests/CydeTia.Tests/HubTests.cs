/*
 * Drives the progress hub's long admin jobs end to end: a GeoJSON file and a zipped shapefile
 * imported as layers, a service imported from another ArcGIS-style REST server, and a tile cache
 * built level by level. Hub posts a method call for a fresh connection, then polls that
 * connection's messages until one of the expected closing methods arrives, failing after a minute.
 * Areas publishes the Edits/Areas service lazily once per run, reusing any folder, service or
 * layer already in the catalog. Mirror relays requests back to this site with the service and
 * layer renamed, so that data can be imported again under new names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // The progress hub's jobs over /signalr (invoke a method, read what it sent back to the caller's connection).
    public class HubTests
    {
        /// <summary>
        /// Relies on Areas having imported its GeoJSON, then checks two refusals on the same upload
        /// path, a repeated table name and an unknown extension, each read from the first argument
        /// of the last message.
        /// </summary>
        [Fact]
        public void GisFileUploadedAndImportedAsALayer()
        {
            // Areas made the layer through these jobs; its features are served (GeoJSON polygons, reprojected to 102100).
            var features = JObject.Parse(Site.Client().GetStringAsync(Areas.LayerUrl + "/query?where=1=1&outFields=name&f=json").Result)["features"];
            Assert.Equal(new[] { "Alpha", "Beta" }, features.Select(f => (string)f["attributes"]["name"]).OrderBy(n => n));
            // Expects the x of the ring's second vertex to be 2 degrees of longitude in Web
            // Mercator metres: 2 × 6378137 × π / 180 ≈ 222638.98, compared to one decimal place.
            Assert.Equal(222638.98, (double)features.First(f => (string)f["attributes"]["name"] == "Alpha")["geometry"]["rings"][0][1][0], 1);

            Assert.Equal("The layer \"areas\" already exists.", (string)Areas.Import("areas.geojson", Areas.GeoJson, Areas.TableName).Last()["Args"][0]);
            Assert.Equal("Not support for file type .txt", (string)Areas.Import("areas.txt", "text", "areas_txt").Last()["Args"][0]);
        }

        [Fact]
        public void ZippedShapefileUploadedAndImportedAsALayer()
        {
            // Zips every points.* file from Data/ogr. leaveOpen is true so the MemoryStream stays
            // readable after the archive's disposal has written the zip directory.
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ogr"), "points.*"))
                    using (var entry = archive.CreateEntry(Path.GetFileName(file)).Open())
                        entry.Write(File.ReadAllBytes(file), 0, (int)new FileInfo(file).Length);
            // A successful import ends with addLayers, whose first argument lists the service's
            // layers; the one named shp_points gives both its catalog Id and its UIId.
            var added = Areas.Import("points.zip", new ByteArrayContent(zip.ToArray()), "shp_points").Last();
            Assert.Equal("addLayers", (string)added["Method"]);
            var layer = added["Args"][0].Single(l => (string)l["Name"] == "shp_points");
            try
            {
                var features = JObject.Parse(Site.Client().GetStringAsync(Areas.ServiceUrl + "/" + (int)layer["UIId"] + "/query?where=1=1&outFields=name&f=json").Result)["features"];
                Assert.Equal(new[] { "Oslo", "Zürich" }, features.Select(f => (string)f["attributes"]["name"]).OrderBy(n => n));
            }
            finally
            {
                // Deleting the layer, pass or fail, lets a later run import shp_points again
                // without a repeated table name.
                Fixtures.Post(Areas.Data.Admin, "Admin/DeleteMetadata", ("id", (string)layer["Id"]), ("type", "Layer"));
            }
        }

        [Fact]
        public void ServiceImportReadsAnArcGisRestServiceAndItsFeatures()
        {
            int folderId = Areas.Data.FolderId;
            string id = Hub.NewConnection();
            // Searches the services of every folder, so an AreasCopy is found wherever it was
            // left; one left over is deleted first, since a repeat import is refused.
            JToken Copy() => Fixtures.Get(Areas.Data.Admin, "Admin/GetMetadataTree")["MetadataTree"].SelectMany(f => f["Nodes"]).FirstOrDefault(s => (string)s["Name"] == "AreasCopy");
            if (Copy() != null)
                Fixtures.Post(Areas.Data.Admin, "Admin/DeleteMetadata", ("id", (string)Copy()["Id"]), ("type", "Service"));
            using (var mirror = new Mirror())
            {
                // The mirror listens on another port, and this path names AreasCopy, which the
                // mirror maps back to this site's Areas service.
                string url = mirror.Url + "cydetia/rest/services/Edits/AreasCopy/MapServer?f=json";
                Hub.Invoke("progressHub", "importService", id, folderId, url, Areas.Data.ConnectionId, id);
                // Stops at jobComplete or log. The first jobStatus must be the update check, and
                // the final message the completion notice.
                var messages = Hub.Messages(id, "jobComplete", "log");
                Assert.Equal("<p>Checking update</p>", (string)messages.First(m => (string)m["Method"] == "jobStatus")["Args"][0]);
                Assert.Equal("<p>Import complete</p>", (string)messages.Last()["Args"][0]);
                try
                {
                    Assert.Equal(new[] { "areas_copy" }, Copy()["Nodes"].Select(l => (string)l["Name"]));
                    string query = Site.Url + "/cydetia/rest/services/Edits/AreasCopy/MapServer/0/query?where=1=1&outFields=name&f=json";
                    var features = JObject.Parse(Areas.Data.Admin.GetStringAsync(query).Result)["features"];
                    // Distinct lets a name appear more than once; only the set of names is
                    // checked.
                    Assert.Equal(new[] { "Alpha", "Beta" }, features.Select(f => (string)f["attributes"]["name"]).Distinct().OrderBy(n => n));

                    // a second import of the same service: its name is taken
                    Hub.Invoke("progressHub", "importService", id, folderId, url, Areas.Data.ConnectionId, id);
                    Assert.Equal("\"AreasCopy\" is already defined.", (string)Hub.Messages(id, "log").Last()["Args"][0]);
                }
                finally
                {
                    // Runs after the repeat-import check too, so the copied service is removed
                    // whether or not the assertions held.
                    Fixtures.Post(Areas.Data.Admin, "Admin/DeleteMetadata", ("id", (string)Copy()["Id"]), ("type", "Service"));
                }
            }

            // Areas.ServiceUrl carries no f=json query; the job is expected to log that the URL
            // gives neither JSON nor XML.
            Hub.Invoke("progressHub", "importService", id, folderId, Areas.ServiceUrl, Areas.Data.ConnectionId, id);
            Assert.Equal("The update URL is not valid. It must return JSON or XML", (string)Hub.Messages(id, "log").Last()["Args"][0]);
        }

        [Fact]
        public void TileCacheIsBuiltWithProgressAndItsStatusIsRead()
        {
            var samples = MapSamples.Drawn; // points and polygons, each with a renderer
            // ClearCache runs first in each of the three rounds, so every build makes its tiles
            // from scratch rather than finding them cached.
            for (int build = 0; build < 3; build++) // each build of its own tiles (the cache cleared) finishes every level
            {
                Fixtures.Post(samples.Admin, "Admin/ClearCache", ("serviceId", samples.ServiceId.ToString()));
                string id = Hub.NewConnection();
                var request = new { ServiceId = samples.ServiceId, Levels = new[] { 3, 4, 5 }, ConnectionHubId = id };
                Hub.Invoke("progressHub", "buildTiles", id, request);
                // Dispose is read as the build's closing call, so the message just before it, at
                // Count - 2, must be the done notice.
                var messages = Hub.Messages(id, "Dispose"); // the build's last call on the caller's proxy
                Assert.Equal("Build tiles at Level(3) started...", (string)messages[0]["Args"][0]);
                Assert.Equal("Map tile building is done", (string)messages[messages.Count - 2]["Args"][0]);
                // Each pushTileLevelStatus carries the level, its tile count and a third value
                // that must be positive; levels must arrive in the order requested.
                var levels = messages.Where(m => (string)m["Method"] == "pushTileLevelStatus").Select(m => (JArray)m["Args"]).ToList();
                Assert.Equal(new[] { 3, 4, 5 }, levels.Select(l => (int)l[0]));

                // every tile of each level is made, as the status route counts them
                var statuses = JObject.Parse(Site.Client().GetStringAsync("Export/CurrentTilesStatuses/" + samples.ServiceId).Result)["TilesStatuses"];
                foreach (var level in levels)
                {
                    var status = statuses.First(s => (int)s["Level"] == (int)level[0]);
                    // The status route's TotalTiles and TilesCreated must both equal the count the
                    // hub pushed for that level.
                    Assert.Equal((double)status["TotalTiles"], (int)level[1]);
                    Assert.Equal((int)level[1], (int)status["TilesCreated"]);
                    Assert.True((double)level[2] > 0);
                }
            }

            // a cached map service, the tile cache's own kind, is refused in Basic
            var refused = Fixtures.Post(Areas.Data.Admin, "Admin/PostService", ("Name", "CachedAreas"), ("FolderId", Areas.Data.FolderId.ToString()),
                ("ConnectionId", Areas.Data.ConnectionId.ToString()), ("ServiceType", "MapServer"), ("IsCached", "true"));
            Assert.True((bool)refused["IsError"]);
            Assert.Contains("cache", (string)refused["Error"], StringComparison.OrdinalIgnoreCase);
        }
    }

    // Another ArcGIS-style REST server to import from: it answers with this server's Edits/Areas service under other names
    // (service AreasCopy, layer areas_copy), as service and layer names are unique in a catalog.
    internal sealed class Mirror : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public readonly string Url;

        public Mirror()
        {
            // Starting a listener on port 0 lets the system pick a free port, which is read and
            // released for HttpListener. The host comes from Site.Url so the mirror is reached
            // under the site's own host name.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://" + new Uri(Site.Url).Host + ":" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose has stopped the listener, and that ends the
                // loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                using (var client = Site.Client())
                {
                    // Only the path is rewritten, AreasCopy to Areas; the query string, such as
                    // f=json, passes through unchanged.
                    var answer = await client.GetAsync(Site.Url + context.Request.RawUrl.Replace("/AreasCopy/", "/Areas/"));
                    // Only the exact JSON string "areas" is renamed. Other text containing areas,
                    // such as the URLs the answer may carry, is left as it is.
                    byte[] body = Encoding.UTF8.GetBytes((await answer.Content.ReadAsStringAsync()).Replace("\"areas\"", "\"areas_copy\""));
                    context.Response.StatusCode = (int)answer.StatusCode;
                    // The status is copied, but the content type is always set to JSON, whatever
                    // this site answered.
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                    context.Response.Close();
                }
            }
        }

        public void Dispose() => listener.Stop();
    }

    // SignalR over HTTP (the stand-in's endpoint): a hub method call and the messages sent to a connection.
    internal static class Hub
    {
        internal static string NewConnection()
        {
            using (var client = Site.Client())
                return (string)JObject.Parse(client.PostAsync("signalr/negotiate", null).Result.Content.ReadAsStringAsync().Result)["ConnectionId"];
        }

        internal static JObject Invoke(string hub, string method, string connectionId, params object[] args)
        {
            // as the admin screens call it: signed in (the jobs read the catalog as the caller sees it)
            var body = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json");
            // Always sent with the shared admin client; the arguments go as a JSON array in the
            // order the hub method takes them.
            var answer = JObject.Parse(Fixtures.Samples.Admin.PostAsync("signalr/" + hub + "/" + method + "?connectionId=" + connectionId, body).Result.Content.ReadAsStringAsync().Result);
            // A non-null Error field in the answer fails the test, with that error as the message.
            Assert.True(answer["Error"] == null, (string)answer["Error"]);
            return answer;
        }

        /// <summary>The connection's messages, read until one of a `last` method came (a job may go on after its call).</summary>
        internal static List<JObject> Messages(string connectionId, params string[] last)
        {
            var messages = new List<JObject>();
            var clock = Stopwatch.StartNew();
            using (var client = Site.Client())
            {
                // The list starts empty, so at least one read is made. Each batch returned is
                // appended until any message's method is one of last.
                while (!messages.Any(m => last.Contains((string)m["Method"])))
                {
                    // Checked before each wait, so a job with no closing message fails after about
                    // a minute, showing what came so far.
                    Assert.True(clock.Elapsed < TimeSpan.FromMinutes(1), "no '" + string.Join("/", last) + "' message: " + JsonConvert.SerializeObject(messages));
                    Thread.Sleep(200);
                    messages.AddRange(JArray.Parse(client.GetStringAsync("signalr/messages?connectionId=" + connectionId).Result).Cast<JObject>());
                }
            }
            return messages;
        }
    }

    // A layer of its own for the import, KML and edit tests: folder "Edits", MapServer service "Areas" (anonymous) and
    // layer "areas", two polygons imported from a GeoJSON file through /Admin/UploadShapeFile and progressHub.addLayerFromFile.
    internal static class Areas
    {
        public const string FolderName = "Edits", ServiceName = "Areas", TableName = "areas";

        /// <summary>
        /// Two 2 × 2 degree squares, Alpha at the origin and Beta at (4, 4), each with a name and a
        /// population.
        /// </summary>
        public const string GeoJson = "{\"type\":\"FeatureCollection\",\"features\":[" +
            "{\"type\":\"Feature\",\"properties\":{\"name\":\"Alpha\",\"population\":10},\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[[[0,0],[2,0],[2,2],[0,2],[0,0]]]}}," +
            "{\"type\":\"Feature\",\"properties\":{\"name\":\"Beta\",\"population\":20},\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[[[4,4],[6,4],[6,6],[4,6],[4,4]]]}}]}";

        private static readonly Lazy<(HttpClient Admin, int FolderId, int ServiceId, int ConnectionId, int LayerId, int Index)> data =
            new Lazy<(HttpClient, int, int, int, int, int)>(Publish);

        public static (HttpClient Admin, int FolderId, int ServiceId, int ConnectionId, int LayerId, int Index) Data => data.Value;

        /// <summary>http://host/cydetia/rest/services/Edits/Areas/MapServer (published first).</summary>
        public static string ServiceUrl => Data.Admin == null ? null : Site.Url + "/cydetia/rest/services/" + FolderName + "/" + ServiceName + "/MapServer";

        public static string LayerUrl => ServiceUrl + "/" + Data.Index;

        /// <summary>Uploads a file and imports it as a layer of the Areas service; the messages the hub sent back.</summary>
        public static List<JObject> Import(string fileName, string content, string tableName) => Import(fileName, new StringContent(content), tableName);

        public static List<JObject> Import(string fileName, HttpContent content, string tableName) => Import(Data.Admin, Data.ServiceId, fileName, content, tableName);

        private static List<JObject> Import(HttpClient admin, int serviceId, string fileName, HttpContent content, string tableName)
        {
            var form = new MultipartFormDataContent { { new StringContent(tableName), "tableName" }, { content, "file", fileName } };
            // The upload's TableInfos is a server-side path, which addLayerFromFile then reads.
            string path = (string)JObject.Parse(admin.PostAsync("Admin/UploadShapeFile", form).Result.Content.ReadAsStringAsync().Result)["TableInfos"];
            string id = Hub.NewConnection();
            Hub.Invoke("progressHub", "addLayerFromFile", id, path, tableName, serviceId, id, false);
            return Hub.Messages(id, "addLayers", "log");
        }

        private static (HttpClient, int, int, int, int, int) Publish()
        {
            HttpClient admin = Fixtures.Samples.Admin;
            int connectionId = (int)Fixtures.Samples.DefaultConnection["Id"];
            JToken tree = Fixtures.Get(admin, "Admin/GetMetadataTree")["MetadataTree"];
            JToken folder = tree.FirstOrDefault(f => (string)f["Name"] == FolderName);
            int folderId = folder != null ? (int)folder["Id"] : (int)Fixtures.Post(admin, "Admin/PostFolder", ("Name", FolderName))["Folder"]["Id"];
            JToken service = folder?["Nodes"].FirstOrDefault(s => (string)s["Name"] == ServiceName);
            int serviceId = service != null ? (int)service["Id"]
                : (int)Fixtures.Post(admin, "Admin/PostService", ("Name", ServiceName), ("FolderId", folderId.ToString()), ("ConnectionId", connectionId.ToString()),
                    ("ServiceType", "MapServer"), ("IsAllowAnonymous", "true"))["ServiceConfig"]["Id"];
            // Imports only when the service is new or lacks the areas layer, and fails setup
            // unless the import ends with addLayers.
            if (service == null || !service["Nodes"].Any(l => (string)l["Name"] == TableName))
                Assert.Equal("addLayers", (string)Import(admin, serviceId, "areas.geojson", new StringContent(GeoJson), TableName).Last()["Method"]);
            // The service settings give the layer's catalog Id and its UIId, the index used in
            // REST URLs.
            var layer = Fixtures.Get(admin, "Admin/GetServiceSetting?serviceId=" + serviceId)["ServiceConfig"]["LayerConfigs"].First(l => (string)l["Name"] == TableName);
            return (admin, folderId, serviceId, connectionId, (int)layer["Id"], (int)layer["UIId"]);
        }
    }
}
