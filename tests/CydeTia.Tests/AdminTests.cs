/*
 * Tests the admin endpoints over HTTP with the fixture's admin client and checks each change both
 * in the admin JSON and in the public REST catalog, often through a client without a sign-in. The
 * class is in the sequential collection, so its folders, services and tables on the shared sample
 * database are not changed by another collection at the same time. Tests that create a folder
 * first delete a leftover folder of the same name, and most remove their own folder at the end or
 * in a finally block.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // The admin back end (catalog tree, folders, services, layers, origins, popups, settings, licence gate).
    [Collection(SequentialCollection.Name)]
    public class AdminTests
    {
        private static SampleData Samples => Fixtures.Samples;
        /// <summary>
        /// Admin calls go through this shared client; the test at 202 shows a fresh client is
        /// refused where this one is answered.
        /// </summary>
        private static HttpClient Admin => Fixtures.Samples.Admin;

        /// <summary>
        /// Uses a new client from Site.Client() for each call. It returns the parsed body only on a
        /// success status and null otherwise, so callers that index into the result expect success.
        /// </summary>
        private static JObject Anonymous(string url, out HttpStatusCode status)
        {
            using (var client = Site.Client())
            {
                var response = client.GetAsync(url).Result;
                status = response.StatusCode;
                return response.IsSuccessStatusCode ? JObject.Parse(response.Content.ReadAsStringAsync().Result) : null;
            }
        }

        [Fact]
        public void MetadataTreeBreadcrumbAndSettingsShowThePublishedSamples()
        {
            var tree = Fixtures.Get(Admin, "Admin/GetMetadataTree");
            Assert.True((bool)tree["IsAdmin"]);
            // Walks folder, then service, then layer nodes; the layer names are sorted because the
            // tree's order is not part of the check.
            var service = tree["MetadataTree"].Single(f => (string)f["Name"] == SampleData.FolderName)["Nodes"].Single(s => (string)s["Name"] == SampleData.ServiceName);
            Assert.Equal(new[] { SampleData.CitiesTable, SampleData.RegionsTable }, service["Nodes"].Select(l => (string)l["Name"]).OrderBy(n => n));

            var breadcrumb = Fixtures.Get(Admin, "Admin/GetBreadcrumb/Layer/" + Samples.CitiesLayerId)["Breadcrumb"];
            // The breadcrumb runs from folder to service to layer, and the last entry's path ends
            // with the layer's index in the service.
            Assert.Equal(new[] { "Samples", "Cities", SampleData.CitiesTable }, breadcrumb.Select(b => (string)b["name"]));
            Assert.Equal("/metadata/Samples/Cities/MapServer/" + Samples.CitiesIndex, (string)breadcrumb.Last()["path"]);

            Assert.Equal(SampleData.CitiesTable, (string)Fixtures.Get(Admin, "Admin/GetLayerSetting?layerId=" + Samples.CitiesLayerId)["LayerSetting"]["Name"]);
            Assert.Equal(SampleData.ServiceName, (string)Fixtures.Get(Admin, "Admin/GetServiceSetting?serviceId=" + Samples.ServiceId)["ServiceConfig"]["Name"]);
            Assert.Equal(SampleData.FolderName, (string)Fixtures.Get(Admin, "Admin/GetFolderSetting?folderId=" + Samples.FolderId)["Folder"]["Name"]);
            Assert.Contains(Fixtures.Get(Admin, "Admin/Layers")["LayerIds"], l => (string)l["TableName"] == SampleData.RegionsTable);
            Assert.False((bool)Fixtures.Post(Admin, "Admin/ClearCache", ("serviceId", Samples.ServiceId.ToString()))["IsError"]);
        }

        [Fact]
        public void AdminJobsNeedASignedInAdmin()
        {
            // Without the admin sign-in the tree request gets no success status.
            using (var client = Site.Client())
                Assert.False(client.GetAsync("Admin/GetMetadataTree").Result.IsSuccessStatusCode);
            Assert.Equal("Access is required. Please log in.", (string)Fixtures.Get(Admin, "Admin/RequireLogin")["value"]);
        }

        [Fact]
        public void PublishedTableIsALayer_LayerSettingsRenameItsTable_DeletingTheFolderRemovesIt()
        {
            // Both table names are dropped because the rename step below turns sample_towns into
            // "SampleTown", so a rerun starts from one fresh row.
            using (var db = Fixtures.OpenDefaultDatabase(Samples.DefaultConnection))
                Fixtures.Execute(db, "drop table if exists sample_towns; drop table if exists \"SampleTown\"; " +
                    "create table sample_towns (id serial primary key, name varchar(50), geom geometry); " +
                    "insert into sample_towns (name, geom) values ('Lyon', ST_GeomFromText('POINT(4.83 45.76)', 4326))");
            var leftover = Fixtures.Get(Admin, "Admin/GetMetadataTree")["MetadataTree"].FirstOrDefault(f => (string)f["Name"] == "Scratch");
            if (leftover != null)
                Fixtures.Post(Admin, "Admin/DeleteMetadata", ("id", (string)leftover["Id"]), ("type", "Folder"));

            string folderId = (string)Fixtures.Post(Admin, "Admin/PostFolder", ("Name", "Scratch"))["Folder"]["Id"];
            string serviceId = (string)Fixtures.Post(Admin, "Admin/PostService", ("Name", "Towns"), ("FolderId", folderId),
                ("ConnectionId", (string)Samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"))["ServiceConfig"]["Id"];
            // ListTables offers only tables that are not yet published: the new table is listed
            // and the already published cities table is not.
            var unpublished = Fixtures.Post(Admin, "Admin/ListTables", ("serviceId", serviceId))["TableInfos"].Select(t => (string)t["Name"]).ToList();
            Assert.Contains("sample_towns", unpublished);
            Assert.DoesNotContain(SampleData.CitiesTable, unpublished);

            var layer = Fixtures.Post(Admin, "Admin/GenerateHibernateConfig", ("serviceId", serviceId), ("layerName", "sample_towns"),
                ("TableName", "sample_towns"), ("isODataEnabled", "false"));
            Assert.False((bool)layer["IsError"]);
            string layerId = (string)layer["LayerConfig"]["Id"];

            // a private service: hidden from anonymous callers, shown to the admin
            Anonymous("cydetia/rest/services/Scratch/Towns/MapServer?f=json", out HttpStatusCode status);
            Assert.NotEqual(HttpStatusCode.OK, status);
            Assert.Equal("sample_towns", (string)Fixtures.Get(Admin, "cydetia/rest/services/Scratch/Towns/MapServer/0?f=json")["name"]);

            // the settings page's name is the table's new name in NMG's singular PascalCase form: the table is renamed
            Fixtures.Post(Admin, "Admin/UpdateLayerSetting", ("Id", layerId), ("Name", "sample_towns"), ("MinScale", "50000"), ("MaxScale", "0"));
            var renamed = Fixtures.Get(Admin, "cydetia/rest/services/Scratch/Towns/MapServer/0?f=json");
            Assert.Equal("SampleTown", (string)renamed["name"]);
            Assert.Equal(50000, (int)renamed["minScale"]);

            // Posting with an Id updates the service in place: the new name moves its URL to
            // Towns2, and anonymous access makes it readable without a sign-in.
            Fixtures.Post(Admin, "Admin/PostService", ("Id", serviceId), ("Name", "Towns2"), ("FolderId", folderId),
                ("ConnectionId", (string)Samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"), ("IsAllowAnonymous", "true"));
            Assert.Equal("SampleTown", (string)Anonymous("cydetia/rest/services/Scratch/Towns2/MapServer?f=json", out status)["layers"][0]["name"]);

            // Deleting the folder takes its services with it, so the folder's REST path answers
            // NotFound.
            Assert.False((bool)Fixtures.Post(Admin, "Admin/DeleteMetadata", ("id", folderId), ("type", "Folder"))["IsError"]);
            Anonymous("cydetia/rest/services/Scratch?f=json", out status);
            Assert.Equal(HttpStatusCode.NotFound, status);
        }

        [Fact]
        public void BasicEditionRefusesFeatureAndCachedServices()
        {
            // Two refused shapes: a FeatureServer, and a MapServer with IsCached; each answer
            // carries IsError and an error text naming BASIC.
            foreach (var fields in new[] { new[] { ("ServiceType", "FeatureServer") }, new[] { ("ServiceType", "MapServer"), ("IsCached", "true") } })
            {
                var refused = Fixtures.Post(Admin, "Admin/PostService", new[] { ("Name", "Refused"), ("FolderId", Samples.FolderId.ToString()),
                    ("ConnectionId", (string)Samples.DefaultConnection["Id"]) }.Concat(fields).ToArray());
                Assert.True((bool)refused["IsError"]);
                Assert.Contains("BASIC", (string)refused["Error"]);
            }
        }

        [Fact]
        public void BasicEditionRefusesASixthLayer()
        {
            // Counts every layer in every folder's services, from the tree's three node levels.
            int LayerCount() => Fixtures.Get(Admin, "Admin/GetMetadataTree")["MetadataTree"].SelectMany(f => f["Nodes"]).SelectMany(s => s["Nodes"]).Count();
            var leftover = Fixtures.Get(Admin, "Admin/GetMetadataTree")["MetadataTree"].FirstOrDefault(f => (string)f["Name"] == "Limit");
            if (leftover != null)
                Fixtures.Post(Admin, "Admin/DeleteMetadata", ("id", (string)leftover["Id"]), ("type", "Folder"));
            string folderId = (string)Fixtures.Post(Admin, "Admin/PostFolder", ("Name", "Limit"))["Folder"]["Id"];
            try
            {
                string serviceId = (string)Fixtures.Post(Admin, "Admin/PostService", ("Name", "Fill"), ("FolderId", folderId),
                    ("ConnectionId", (string)Samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"))["ServiceConfig"]["Id"];
                // Creates table limit_i with one point and publishes it into the Fill service.
                JObject Publish(int i)
                {
                    using (var db = Fixtures.OpenDefaultDatabase(Samples.DefaultConnection))
                        Fixtures.Execute(db, $"drop table if exists limit_{i}; create table limit_{i} (id serial primary key, name varchar(20), geom geometry); " +
                            $"insert into limit_{i} (name, geom) values ('p{i}', ST_GeomFromText('POINT({i} 1)', 4326))");
                    return Fixtures.Post(Admin, "Admin/GenerateHibernateConfig", ("serviceId", serviceId), ("layerName", "limit_" + i),
                        ("TableName", "limit_" + i), ("isODataEnabled", "false"));
                }
                // Publishes until five layers exist in all. With two already published, limit_2 to
                // limit_4 are added and limit_5 is the sixth; if five or more exist already,
                // nothing is added here.
                for (int i = LayerCount(); i < 5; i++)
                    Assert.False((bool)Publish(i)["IsError"]);
                var refused = Publish(5);
                Assert.True((bool)refused["IsError"]);
                Assert.Contains("maximum number of layers", (string)refused["Error"]);
            }
            finally
            {
                // Removing the folder drops its layers again, so later layer counts are not left
                // at the limit.
                Fixtures.Post(Admin, "Admin/DeleteMetadata", ("id", folderId), ("type", "Folder"));
            }
        }

        [Fact]
        public void OriginDomainsAreTheOnlyCorsOriginsUntilDeleted()
        {
            string legend = Samples.RegionsUrl + "/legend?f=json"; // a Web API route: CORS is Web API's
            // Sends a GET with the given Origin header and returns the single
            // Access-Control-Allow-Origin value, or null when the header is absent.
            string AllowedOrigin(string origin)
            {
                using (var client = Site.Client())
                {
                    var request = new HttpRequestMessage(HttpMethod.Get, legend);
                    request.Headers.Add("Origin", origin);
                    var response = client.SendAsync(request).Result;
                    return response.Headers.TryGetValues("Access-Control-Allow-Origin", out var values) ? values.Single() : null;
                }
            }

            // A name that is not a URI is refused.
            Assert.True((bool)Fixtures.Post(Admin, "Admin/PostOriginDomain", ("Name", "not a uri"))["IsError"]);
            string id = (string)Fixtures.Post(Admin, "Admin/PostOriginDomain", ("Name", "http://good.example"))["OriginDomain"]["Id"];
            try
            {
                Assert.Contains(Fixtures.Get(Admin, "Admin/ListDomains")["OriginDomains"], d => (string)d["Name"] == "http://good.example");
                // While an origin is registered, only that origin is echoed back and any other
                // gets no header at all.
                Assert.Equal("http://good.example", AllowedOrigin("http://good.example"));
                Assert.Null(AllowedOrigin("http://other.example"));
            }
            finally
            {
                Fixtures.Post(Admin, "Admin/DeleteMetadata", ("id", id), ("type", "OriginDomain"));
            }
            // After the origin is deleted, every origin is allowed again with the wildcard.
            Assert.Equal("*", AllowedOrigin("http://other.example"));
            // the catalog keeps its layers (deleting an origin does not drop the layer of the same id)
            Assert.Equal(2, Anonymous(Samples.ServiceUrl + "?f=json", out _)["layers"].Count());
        }

        [Fact]
        public void PopupContentIsStoredAndReadBack()
        {
            var saved = Fixtures.PostJson(Admin, "Admin/UpdatePopupContent",
                new { Id = Samples.RegionsLayerId, PopupType = "esriServerHTMLPopupTypeAsHTMLText", PopupContent = "<b>{name}</b>" });
            Assert.False((bool)saved["IsError"]);
            var popup = Fixtures.Get(Admin, "Admin/GetPopupContent/" + Samples.RegionsLayerId)["Popup"];
            // The type name is stored as the number 2, and the public layer JSON reports the name
            // again.
            Assert.Equal(2, (int)popup["PopupType"]);
            Assert.Equal("<b>{name}</b>", (string)popup["PopupContent"]);
            Assert.Equal("esriServerHTMLPopupTypeAsHTMLText", (string)Anonymous(Samples.RegionsUrl + "?f=json", out _)["htmlPopupType"]);
        }

        [Fact]
        public void SettingsAreStoredAndReadBack()
        {
            Fixtures.Post(Admin, "Admin/UpdateAzureAdSetting", ("Tenant", "contoso.onmicrosoft.com"), ("AppId", "app-1"));
            var azureAd = Fixtures.Get(Admin, "Admin/GetAzureAdSetting")["AzureAdSetting"];
            Assert.Equal("contoso.onmicrosoft.com", (string)azureAd["Tenant"]);
            Assert.Equal("app-1", (string)azureAd["AppId"]);

            int layerId = Samples.RegionsLayerId;
            // Writing true and then false checks each flag in both states, so a flag that is never
            // stored fails one of the two rounds.
            foreach (bool enabled in new[] { true, false })
            {
                Fixtures.PostJson(Admin, "Admin/UpdateLayerEventSetting", new
                {
                    layerSetting = new { Id = layerId, SignalRIsUpdateEventEnabled = enabled, PubNubIsAddEventEnabled = enabled, AzureIsDeleteEventEnabled = enabled },
                    pubNubSetting = new { PublishKey = "pub-1", SubscribeKey = "sub-1" },
                    azureSetting = new { EventHubName = "hub-1", ConnectionString = "Endpoint=sb://local/" }
                });
                var read = Fixtures.Get(Admin, "Admin/GetLayerEventSetting?layerId=" + layerId);
                Assert.Equal(enabled, (bool)read["LayerEventSetting"]["SignalRIsUpdateEventEnabled"]);
                Assert.Equal(enabled, (bool)read["LayerEventSetting"]["PubNubIsAddEventEnabled"]);
                Assert.Equal(enabled, (bool)read["LayerEventSetting"]["AzureIsDeleteEventEnabled"]);
                Assert.Equal("sub-1", (string)read["PubNubSetting"]["SubscribeKey"]);
                Assert.Equal("hub-1", (string)read["AzureSetting"]["EventHubName"]);
            }
        }

        [Fact]
        public void RelatedTablesAreTheTablesReferencingTheLayersTable_SavedRelationshipsAreReadBack()
        {
            // The table references sample_cities, so it is found as a related table of the cities
            // layer; "if not exists" lets reruns reuse it.
            using (var db = Fixtures.OpenDefaultDatabase(Samples.DefaultConnection))
                Fixtures.Execute(db, "create table if not exists sample_visits (id serial primary key, city_id int references sample_cities (id))");
            string layerId = Samples.CitiesLayerId.ToString();
            Assert.Contains(Fixtures.Get(Admin, "Admin/GetRelatedTables?layerId=" + layerId)["TableInfos"], t => (string)t["Name"] == "sample_visits");

            // a saved relationship is the layer's and maps the related table (scoped setting spatialfilter:<table>)
            string relationships = "[{\"Name\":\"sample_visits\",\"DatasetResourceName\":\"public.sample_visits\",\"JoinPredicates\":[]}]";
            // Saving the list and then an empty string shows that the empty string clears the
            // saved relationships.
            foreach (string saved in new[] { relationships, "" })
            {
                Fixtures.Post(Admin, "Admin/SaveRelatedTables", ("layerId", layerId), ("relatetionShips", saved));
                var relations = Fixtures.Get(Admin, "Admin/GetRelatedTables?layerId=" + layerId)["RelationshipTableInfos"];
                Assert.Equal(saved == "" ? new string[0] : new[] { "sample_visits" }, relations.Select(t => (string)t["Name"]));
            }
        }

        [Fact]
        public void AdminPageAnswersAndResetIsForLocalhostOnly()
        {
            using (var client = Site.Client())
            {
                // The admin page itself is served to a caller without a sign-in.
                Assert.Contains("CydeTia Administration", client.GetStringAsync("Admin").Result);
                var reset = client.GetAsync("Admin/ResetApp").Result; // asked as 127.0.0.1, not localhost
                Assert.False(reset.IsSuccessStatusCode);
                Assert.Contains("127.0.0.1 is not a", reset.Content.ReadAsStringAsync().Result);
                // the schema update is for a signed-in administrator
                Assert.Equal(HttpStatusCode.Unauthorized, client.GetAsync("Admin/UpdateDatabase").Result.StatusCode);
            }
        }
    }
}
