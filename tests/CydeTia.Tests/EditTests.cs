using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Http;
using System.Xml.Linq;
using CydeTia.Configs;
using CydeTia.Controllers;
using CydeTia.EventProviders;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using CydeTia.Sessions;
using Hosting;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Feature editing (+ edit events), attachments and replicas. They need a FeatureServer service, which
    // Basic refuses to publish: over HTTP they stop there; the code behind the gate runs in this process (BehindTheGate).
    [Collection(InProcessCollection.Name)]
    public class EditTests
    {
        private const string Folder = Areas.FolderName, Service = Areas.ServiceName;

        [Fact]
        public void FeatureServerIsRefusedInBasicSoTheEditRoutesFindNoService()
        {
            var refused = Fixtures.Post(Areas.Data.Admin, "Admin/PostService", ("Name", "AreasEdits"), ("FolderId", Areas.Data.FolderId.ToString()),
                ("ConnectionId", Areas.Data.ConnectionId.ToString()), ("ServiceType", "FeatureServer"), ("IsAllowAnonymous", "true"));
            Assert.Equal("Feature Services are not available with the BASIC/PRO version", (string)refused["Error"]);

            using (var client = Site.Client())
            {
                // No FeatureServer service was published, so every edit route answers as if the
                // service did not exist.
                foreach (string route in new[] { "ApplyEdits", "0/AddFeatures", "0/DeleteFeatures", "0/1/Attachments", "CreateReplica" })
                {
                    var answer = client.PostAsync("cydetia/rest/services/Edits/Areas/FeatureServer/" + route, new StringContent("")).Result;
                    Assert.Equal("Service not found.", (string)JObject.Parse(answer.Content.ReadAsStringAsync().Result)["ExceptionMessage"]);
                }
            }
        }

        [Fact]
        public void FeaturesAreAddedUpdatedAndDeletedWithTheEventsTheLayerSwitchesOn()
        {
            int layerId = Areas.Data.LayerId, index = Areas.Data.Index;
            // Each kind of event is switched on for a different channel: add for SignalR, update
            // for PubNub and delete for Event Hubs. Each step below reads only its own channel.
            Fixtures.Post(Areas.Data.Admin, "Admin/UpdateLayerEventSetting", ("layerSetting.Id", layerId.ToString()),
                ("layerSetting.SignalRIsAddEventEnabled", "true"), ("layerSetting.PubNubIsUpdateEventEnabled", "true"), ("layerSetting.AzureIsDeleteEventEnabled", "true"),
                ("pubNubSetting.PublishKey", "pub-key"), ("pubNubSetting.SubscribeKey", "sub-key"),
                ("azureSetting.EventHubName", "edits"), ("azureSetting.ConnectionString", "Endpoint=sb://edits.example/;SharedAccessKeyName=k;SharedAccessKey=s"));
            // Joining the layer's group under the connection id "edit-events" is what lets
            // Messages("edit-events") see the add event later.
            new LayerEventHub { Context = new HubCallerContext("edit-events"), Groups = GlobalHost.ConnectionManager.GetHubContext<LayerEventHub>().Groups }
                .JoinLayerGroup(layerId.ToString());

            // a polygon (metres, 102100) east of the layer's extent, added, renamed, deleted
            const string gamma = "[{\"attributes\":{\"name\":\"Gamma\",\"population\":30},\"geometry\":{\"rings\":[[[1113195,1118890],[1335834,1118890],[1335834,1345708],[1113195,1118890]]]}}]";
            // objectId is the new row's id, which the rename and the delete below use.
            int id = (int)BehindTheGate.Run(s => Content(new FeatureController().AddFeatures(Folder, Service, index, new AddOrUpdateFeature { features = gamma })))["addResults"][0]["objectId"];
            Assert.Contains("Gamma", Names());
            var emitted = BehindTheGate.Messages("edit-events").Single(m => (string)m["Method"] == "EmitEvent")["Args"];
            Assert.Equal("addFeature", (string)emitted[0]);
            Assert.Equal("Gamma", (string)emitted[1]["attributes"]["name"]);
            // The ring's second vertex x is 1335834 m in 102100, which is 1335834 * 180 /
            // 20037508.34 = 12.0 degrees of longitude.
            Assert.Equal(12, (double)emitted[1]["geometry"]["coordinates"][0][1][0], 3); // the event's feature is in longitude/latitude

            string rename = "[{\"attributes\":{\"OBJECTID\":" + id + ",\"name\":\"Gamma2\"}}]";
            var updated = BehindTheGate.Run(s => Content(new FeatureController().UpdateFeatures(Folder, Service, index, new AddOrUpdateFeature { features = rename })));
            Assert.True((bool)updated["updateResults"][0]["success"]);
            Assert.Contains("Gamma2", Names());
            // The most recent publish belongs to the update.
            var published = PubnubApi.Pubnub.Published.Last();
            Assert.Equal(layerId.ToString(), published.Channel);
            Assert.Contains("updateFeature", JsonConvert.SerializeObject(published.Message));

            var deleted = BehindTheGate.Run(s => Content(new FeatureController().DeleteFeatures(Folder, Service, index, new DeleteFeature { objectIds = id.ToString() })));
            Assert.Equal(id, (int)deleted["deleteResults"][0]["objectId"]);
            Assert.DoesNotContain("Gamma2", Names());
            var sent = JObject.Parse(Microsoft.ServiceBus.Messaging.EventHubClient.Sent.Last().Body);
            Assert.Equal("deleteFeature", (string)sent["eventName"]);
            Assert.Equal(layerId, (int)sent["layerId"]);

            // the layer's extent (catalog) grew to the added polygon
            Assert.True(BehindTheGate.Run(s => s.LayerConfigs.Single(l => l.Id == layerId).Extent.xmax) >= 1335834);
        }

        [Fact]
        public void EditsNeedAnEditorUnlessTheServiceIsAnonymousAndAnEditableLayer()
        {
            var add = new AddOrUpdateFeature { features = "[]" };
            // With an anonymous caller and a non-anonymous service, the service is hidden
            // (HttpException) rather than refused with 401.
            var hidden = Assert.Throws<HttpException>(() =>
                BehindTheGate.Run(s => new FeatureController().AddFeatures(Folder, Service, Areas.Data.Index, add), anonymousService: false));
            Assert.Equal("Service not found.", hidden.Message); // an anonymous caller does not see the service
            // A signed-in Viewer can see the service but is refused the edit.
            var refused = Assert.Throws<HttpResponseException>(() =>
                BehindTheGate.Run(s => new FeatureController().AddFeatures(Folder, Service, Areas.Data.Index, add), role: "Viewer", anonymousService: false));
            Assert.Equal(System.Net.HttpStatusCode.Unauthorized, refused.Response.StatusCode);
            // The EditFeatures role may add; an empty features list gives empty addResults.
            Assert.Empty(BehindTheGate.Run(s => Content(new FeatureController().AddFeatures(Folder, Service, Areas.Data.Index, add))["addResults"],
                role: "EditFeatures", anonymousService: false));

            var readOnly = Assert.Throws<App.Errors.UnsupportedServerException>(() => BehindTheGate.Run(s =>
            {
                // This changes only this run's config, and the next Run starts from a new
                // HostConfig.
                s.LayerConfigs.Single(l => l.Id == Areas.Data.LayerId).IsEditable = false;
                return new FeatureController().AddFeatures(Folder, Service, Areas.Data.Index, add);
            }));
            Assert.Equal("This layer is read-only", readOnly.Message);
        }

        [Fact]
        public void AttachmentsAreAddedListedDownloadedReplacedAndDeleted()
        {
            int index = Areas.Data.Index;
            var attachments = new Attachments.AttachmentController2();
            // The attachment goes on feature 1. The listed size 5 is the UTF-8 length of "first".
            int id = (int)JToken.FromObject(BehindTheGate.Run(s => attachments.UploadAttachment(Folder, Service, index, 1, PostedFile("note.txt", "first"))))["addAttachmentResult"]["objectId"];
            var listed = JToken.FromObject(BehindTheGate.Run(s => attachments.ListAttachments(Folder, Service, index, 1)))["attachmentInfos"];
            Assert.Contains(listed, a => (int)a["id"] == id && (string)a["name"] == "note.txt" && (long)a["size"] == 5);
            Assert.Equal("first", Download(id));

            // Replace takes an HttpPostedFileBase, while upload reads an HttpPostedFile, which is
            // why there are two helpers.
            var replaced = BehindTheGate.Run(s => attachments.ReplaceAttachment(Folder, Service, index, 1,
                new UpdateAttachmentRequest { attachmentId = id, attachment = new PostedFileBase("note.txt", "second") }));
            Assert.True((bool)JToken.FromObject(replaced)["updateAttachmentResult"]["success"]);
            Assert.Equal("second", Download(id));

            var response = BehindTheGate.Run(s => new AttachmentController().DeleteAttachments(Folder, Service, index, 1, new DeleteAttachmentRequest { attachmentIds = id.ToString() }));
            Assert.True((bool)Content(response)["deleteAttachmentResults"][0]["success"]);
            Assert.Empty(JToken.FromObject(BehindTheGate.Run(s => attachments.ListAttachments(Folder, Service, index, 1)))["attachmentInfos"]);
            Assert.Throws<FileNotFoundException>(() => Download(id)); // soft deleted: the file stays, the record is inactive
        }

        [Fact]
        public void ReplicaIsCreatedFromTheLayersAndSynchronizedBackAsEdits()
        {
            var replica = JToken.FromObject(BehindTheGate.Run(s => new ReplicaServices.ReplicaService().CreateReplica(Folder, Service, new CreateReplicaRequest { replicaName = "field" })));
            Assert.Equal("field", (string)replica["replicaName"]);
            Assert.Equal(2, replica["layers"].Single(l => (int)l["id"] == Areas.Data.Index)["features"].Count(f => f["geometry"].HasValues));

            string edits = "[{\"id\":" + Areas.Data.Index + ",\"features\":{\"adds\":[{\"attributes\":{\"name\":\"Delta\"},\"geometry\":{\"rings\":[[[0,0],[1000,0],[1000,1000],[0,0]]]}}]}}]";
            var synced = JToken.FromObject(BehindTheGate.Run(s => new ReplicaServices.ReplicaService().SynchronizeReplica(Folder, Service, new SynchronizeReplicaRequest { edits = edits })));
            int id = (int)synced[0]["addResults"][0]["objectId"];
            Assert.Contains("Delta", Names());
            // Delta is removed so the layer keeps its two rows for the other tests.
            BehindTheGate.Run(s => new FeatureController().DeleteFeatures(Folder, Service, Areas.Data.Index, new DeleteFeature { objectIds = id.ToString() }));
        }

        /// <summary>
        /// This reads over HTTP from the running site, so it sees what the in-process edits wrote
        /// to the shared database.
        /// </summary>
        private static string[] Names() =>
            JObject.Parse(Site.Client().GetStringAsync(Areas.LayerUrl + "/query?where=1=1&outFields=name&returnGeometry=false&f=json").Result)["features"]
                .Select(f => (string)f["attributes"]["name"]).ToArray();

        private static string Download(int attachmentId)
        {
            var file = BehindTheGate.Run(s => new AttachmentController().AttachmentDetail(Folder, Service, Areas.Data.Index, 1, attachmentId));
            return file.Content.ReadAsStringAsync().Result;
        }

        // What a Web API JsonResult<T> carries.
        private static JToken Content(IHttpActionResult result) => JToken.FromObject(result.GetType().GetProperty("Content").GetValue(result));

        private static HttpPostedFile PostedFile(string name, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            var stream = new MemoryStream(bytes);
            // the form file the attachment action reads from Request.Files (made as the multipart parser makes it)
            var create = typeof(HttpPostedFile).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).OrderByDescending(c => c.GetParameters().Length).First();
            // The offset is 0 and the length is the whole byte array.
            return (HttpPostedFile)create.Invoke(new object[] { name, "text/plain", stream, 0L, (long)bytes.Length });
        }

        private sealed class PostedFileBase : HttpPostedFileBase
        {
            private readonly byte[] bytes;
            private readonly string name;

            public PostedFileBase(string name, string text)
            {
                this.name = name;
                bytes = Encoding.UTF8.GetBytes(text);
            }

            public override string FileName => name;
            public override string ContentType => "text/plain";
            public override int ContentLength => bytes.Length;
            /// <summary>
            /// A new stream is made on each read, so every reader starts at position 0.
            /// </summary>
            public override Stream InputStream => new MemoryStream(bytes);
        }
    }

    // The program's edit classes behind the licence gate, in this process on the running site's database (its catalog
    // and the Areas layer's table): a request context (anonymous, or a user with a role), the catalog session factory,
    // the host config loaded from the catalog, and in it the Areas service served as a FeatureServer service. Basic
    // refuses to publish one; the edition is not raised, this process's host config is made so.
    internal static class BehindTheGate
    {
        /// <summary>
        /// Run sets process-wide state (AppDomain data, HttpContext.Current,
        /// Thread.CurrentPrincipal and the static host config), so calls must not overlap.
        /// </summary>
        private static readonly object Gate = new object();

        /// <summary>Runs the action on the Areas service as a FeatureServer service; a role makes the caller a user of it.</summary>
        internal static T Run<T>(Func<ServiceConfig, T> action, string role = null, bool anonymousService = true)
        {
            lock (Gate)
            {
                string site = SiteFolder();
                // the site's folder as the application's (attachment files); with a virtual path, Mono's web configuration
                // (which an HttpContext turns on) reads no file: NHibernate then reads hibernate.cfg.xml
                AppDomain.CurrentDomain.SetData(".appPath", site + "/");
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                HttpContext.Current = new HttpContext(new HttpRequest("", Site.Url + "/", ""), new HttpResponse(new StringWriter()));
                if (role != null)
                    HttpContext.Current.User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("role", role),
                        new Claim("ClaimTypeServices", Areas.Data.ServiceId.ToString()) }, "Cookies"));
                // Without a role the principal is an unauthenticated identity, so the caller
                // counts as anonymous.
                Thread.CurrentPrincipal = HttpContext.Current.User ?? new ClaimsPrincipal(new ClaimsIdentity());
                // The session factory is built once per process and then reused by every later
                // Run.
                if (HostConfigLoader.GetSessionFactory() == null)
                {
                    var cfg = new NHibernate.Cfg.Configuration().Configure();
                    // The connection string is the running site's own, so in-process edits reach
                    // the same database the HTTP tests read.
                    cfg.SetProperty("connection.connection_string", XDocument.Load(Path.Combine(site, "Web.config")).Descendants("add")
                        .First(e => (string)e.Attribute("name") == "MyGeoLocalserverconn").Attribute("connectionString").Value);
                    cfg.AddDirectory(new DirectoryInfo(Path.Combine(site, "XHjcC96vpPGLkbwX3Nx.4.0.0.0")));
                    HostConfigLoader.SetSessionFactory(cfg.BuildSessionFactory());
                }
                // A new HostConfig on every run means changes an action made to the previous one
                // are not carried over.
                HostConfigLoader.CurrentConfig = new HostConfig();
                try
                {
                    ServiceConfig service = HostConfigLoader.LoadHostConfig().ServiceConfigs.Single(s => s.Name == Areas.ServiceName);
                    // Nothing here writes this back to the catalog, so over HTTP the service keeps
                    // the type it was published with.
                    service.ServiceType = ServiceType.FeatureServer;
                    service.IsAllowAnonymous = anonymousService;
                    return action(service);
                }
                finally
                {
                    // This runs even when the action throws, which the tests that expect
                    // exceptions depend on.
                    SessionHelper.CloseSession();
                    HttpContext.Current = null;
                }
            }
        }

        /// <summary>What the program sent to a SignalR connection (read as GET /signalr/messages reads it).</summary>
        internal static JArray Messages(string connectionId)
        {
            var output = new StringWriter();
            // The connectionId in the query string selects whose messages are read.
            var context = new HttpContext(new HttpRequest("", Site.Url + "/signalr/messages", "connectionId=" + connectionId), new HttpResponse(output));
            new HubDispatcherHandler("messages").ProcessRequestAsync(context).Wait();
            return JArray.Parse(output.ToString());
        }

        private static string SiteFolder()
        {
            // This walks up from the test binaries' folder until a folder holding
            // .run/site/Web.config is found.
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, ".run", "site", "Web.config")))
                    return Path.Combine(dir.FullName, ".run", "site");
            }
            throw new DirectoryNotFoundException("the running site's folder (.run/site) not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
