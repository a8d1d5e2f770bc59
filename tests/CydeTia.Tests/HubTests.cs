using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // J18-J20: the progress hub's jobs over /signalr (invoke a method, read what it sent back to the caller's connection).
    public class HubTests
    {
        [Fact]
        public void GisFileUploadedAndImportedAsALayer()
        {
            // Areas made the layer through these jobs; its features are served (GeoJSON polygons, reprojected to 102100).
            var features = JObject.Parse(Site.Client().GetStringAsync(Areas.LayerUrl + "/query?where=1=1&outFields=name&f=json").Result)["features"];
            Assert.Equal(new[] { "Alpha", "Beta" }, features.Select(f => (string)f["attributes"]["name"]).OrderBy(n => n));
            Assert.Equal(222638.98, (double)features.First(f => (string)f["attributes"]["name"] == "Alpha")["geometry"]["rings"][0][1][0], 1);

            Assert.Equal("The layer \"areas\" already exists.", (string)Areas.Import("areas.geojson", Areas.GeoJson, Areas.TableName).Last()["Args"][0]);
            Assert.Equal("Not support for file type .txt", (string)Areas.Import("areas.txt", "text", "areas_txt").Last()["Args"][0]);
        }

        [Fact]
        public void ServiceImportReadsTheArcGisRestServiceOfThisServer()
        {
            int folderId = Areas.Data.FolderId;
            string id = Hub.NewConnection();
            // the service JSON is read and a service of the URL's name is made: this server has it already
            Hub.Invoke("progressHub", "importService", id, folderId, Areas.ServiceUrl + "?f=json", Areas.Data.ConnectionId, id);
            var messages = Hub.Messages(id, "log");
            Assert.Equal("<p>Checking update</p>", (string)messages.First(m => (string)m["Method"] == "jobStatus")["Args"][0]);
            Assert.Equal("\"Areas\" is already defined.", (string)messages.Last()["Args"][0]);

            Hub.Invoke("progressHub", "importService", id, folderId, Areas.ServiceUrl, Areas.Data.ConnectionId, id);
            Assert.Equal("The update URL is not valid. It must return JSON or XML", (string)Hub.Messages(id, "log").Last()["Args"][0]);
        }

        [Fact]
        public void TileCacheIsBuiltWithProgressAndItsStatusIsRead()
        {
            string id = Hub.NewConnection();
            var request = new { ServiceId = Areas.Data.ServiceId, Levels = new[] { 0 }, ConnectionHubId = id };
            Hub.Invoke("progressHub", "buildTiles", id, request);
            var messages = Hub.Messages(id, "pushTileLevelStatus");
            Assert.Equal("Build tiles at Level(0) started...", (string)messages[0]["Args"][0]);
            var level = (JArray)messages.First(m => (string)m["Method"] == "pushTileLevelStatus")["Args"];
            Assert.Equal(0, (int)level[0]);
            Assert.Equal(1, (int)level[1]);
            Assert.True((double)level[2] > 0);

            var statuses = JObject.Parse(Site.Client().GetStringAsync("Export/CurrentTilesStatuses/" + Areas.Data.ServiceId).Result)["TilesStatuses"];
            Assert.Equal(1, (int)statuses.First(s => (int)s["Level"] == 0)["TilesCreated"]);

            // a cached map service, the tile cache's own kind, is refused in Basic
            var refused = Fixtures.Post(Areas.Data.Admin, "Admin/PostService", ("Name", "CachedAreas"), ("FolderId", Areas.Data.FolderId.ToString()),
                ("ConnectionId", Areas.Data.ConnectionId.ToString()), ("ServiceType", "MapServer"), ("IsCached", "true"));
            Assert.True((bool)refused["IsError"]);
            Assert.Contains("cache", (string)refused["Error"], StringComparison.OrdinalIgnoreCase);
        }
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
            using (var client = Site.Client())
            {
                var body = new StringContent(JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json");
                var answer = JObject.Parse(client.PostAsync("signalr/" + hub + "/" + method + "?connectionId=" + connectionId, body).Result.Content.ReadAsStringAsync().Result);
                Assert.Null(answer["Error"]);
                return answer;
            }
        }

        /// <summary>The connection's messages, read until one of a `last` method came (a job may go on after its call).</summary>
        internal static List<JObject> Messages(string connectionId, params string[] last)
        {
            var messages = new List<JObject>();
            var clock = Stopwatch.StartNew();
            using (var client = Site.Client())
            {
                while (!messages.Any(m => last.Contains((string)m["Method"])))
                {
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
        public static List<JObject> Import(string fileName, string content, string tableName) => Import(Data.Admin, Data.ServiceId, fileName, content, tableName);

        private static List<JObject> Import(HttpClient admin, int serviceId, string fileName, string content, string tableName)
        {
            var form = new MultipartFormDataContent { { new StringContent(tableName), "tableName" }, { new StringContent(content), "file", fileName } };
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
            if (service == null || !service["Nodes"].Any(l => (string)l["Name"] == TableName))
                Assert.Equal("addLayers", (string)Import(admin, serviceId, "areas.geojson", GeoJson, TableName).Last()["Method"]);
            var layer = Fixtures.Get(admin, "Admin/GetServiceSetting?serviceId=" + serviceId)["ServiceConfig"]["LayerConfigs"].First(l => (string)l["Name"] == TableName);
            return (admin, folderId, serviceId, connectionId, (int)layer["Id"], (int)layer["UIId"]);
        }
    }
}
