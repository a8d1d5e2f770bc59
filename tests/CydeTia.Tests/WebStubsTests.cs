using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Extensions.Compression.Core.Compressors;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;
using Eventing;
using IdentityServer3.Core.Models;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.WebApi.Extensions.Compression.Server;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using PubnubApi;
using WebApiFileUpload.Utils;
using Xunit;

namespace CydeTia.Tests
{
    // The web stand-ins of stubs/ and the event base types of src/, in process (no site, no database).
    public class WebStubsTests
    {
        private sealed class Answer : HttpMessageHandler
        {
            private readonly string _body;

            internal Answer(string body)
            {
                _body = body;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(_body, Encoding.UTF8, "application/json") });
        }

        private static HttpResponseMessage Send(DelegatingHandler handler, HttpRequestMessage request) =>
            new HttpMessageInvoker(handler).SendAsync(request, CancellationToken.None).Result;

        [Fact]
        public void CompressionHandlerGzipsLargeResponsesForClientsThatAcceptIt()
        {
            var body = string.Join(",", Enumerable.Range(0, 400).Select(i => "\"value " + i + "\""));
            var handler = new ServerCompressionHandler(new GZipCompressor(), new DeflateCompressor()) { InnerHandler = new Answer(body) };
            var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/x");
            request.Headers.TryAddWithoutValidation("Accept-Encoding", "deflate;q=0.5, gzip");
            var response = Send(handler, request);
            Assert.Equal("gzip", response.Content.Headers.ContentEncoding.Single());
            using (var unzip = new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress))
            {
                Assert.Equal(body, new StreamReader(unzip).ReadToEnd());
            }

            var plain = Send(new ServerCompressionHandler(new GZipCompressor()) { InnerHandler = new Answer(body) }, new HttpRequestMessage(HttpMethod.Get, "http://localhost/x"));
            Assert.Empty(plain.Content.Headers.ContentEncoding);
            var small = new HttpRequestMessage(HttpMethod.Get, "http://localhost/x");
            small.Headers.TryAddWithoutValidation("Accept-Encoding", "gzip");
            Assert.Empty(Send(new ServerCompressionHandler(new GZipCompressor()) { InnerHandler = new Answer("\"tiny\"") }, small).Content.Headers.ContentEncoding);
        }

        [Fact]
        public void CorsAnswersPreflightAndMarksAllowedOrigins()
        {
            var config = new HttpConfiguration();
            config.EnableCors(new EnableCorsAttribute("http://a.example,http://b.example", "*", "*"));
            config.EnableCors(new EnableCorsAttribute("http://a.example", "*", "GET,POST"));
            var handler = config.MessageHandlers.OfType<CorsMessageHandler>().Single();
            handler.InnerHandler = new Answer("1");

            var preflight = new HttpRequestMessage(HttpMethod.Options, "http://localhost/x");
            preflight.Headers.Add("Origin", "http://a.example");
            preflight.Headers.Add("Access-Control-Request-Method", "POST");
            var ok = Send(handler, preflight);
            Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
            Assert.Equal("http://a.example", ok.Headers.GetValues("Access-Control-Allow-Origin").Single());
            Assert.Equal("POST", ok.Headers.GetValues("Access-Control-Allow-Methods").Single());

            var refused = new HttpRequestMessage(HttpMethod.Options, "http://localhost/x");
            refused.Headers.Add("Origin", "http://b.example");
            refused.Headers.Add("Access-Control-Request-Method", "GET");
            Assert.Equal(HttpStatusCode.BadRequest, Send(handler, refused).StatusCode);

            var get = new HttpRequestMessage(HttpMethod.Get, "http://localhost/x");
            get.Headers.Add("Origin", "http://a.example");
            Assert.Equal("http://a.example", Send(handler, get).Headers.GetValues("Access-Control-Allow-Origin").Single());
        }

        public class UploadModel
        {
            public int attachmentId { get; set; }

            public HttpPostedFileBase attachment { get; set; }

            public string name { get; set; }
        }

        [Fact]
        public void MultipartFormatterBindsFieldsAndFilesToTheModel()
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent("7"), "attachmentId" },
                { new StringContent("photo"), "Name" },
                { new ByteArrayContent(Encoding.UTF8.GetBytes("hello")), "attachment", "a.txt" }
            };
            content.ReadAsByteArrayAsync().Wait();
            var formatter = new FormMultipartEncodedMediaTypeFormatter();
            Assert.Contains(formatter.SupportedMediaTypes, m => m.MediaType == "multipart/form-data");
            var model = (UploadModel)formatter.ReadFromStreamAsync(typeof(UploadModel), content.ReadAsStreamAsync().Result, content, null).Result;
            Assert.Equal(7, model.attachmentId);
            Assert.Equal("photo", model.name);
            Assert.Equal("a.txt", model.attachment.FileName);
            Assert.Equal(5, model.attachment.ContentLength);
            Assert.Equal("hello", new StreamReader(model.attachment.InputStream).ReadToEnd());
        }

        [Fact]
        public void PasswordHasherMakesIdentityTwoHashes()
        {
            var hasher = new PasswordHasher();
            var hash = hasher.HashPassword("secret1");
            Assert.Equal(49, Convert.FromBase64String(hash).Length);
            Assert.Equal(PasswordVerificationResult.Success, hasher.VerifyHashedPassword(hash, "secret1"));
            Assert.Equal(PasswordVerificationResult.Failed, hasher.VerifyHashedPassword(hash, "secret2"));
        }

        [Fact]
        public void ClientSecretsAreSha256Base64()
        {
            Assert.Equal("K7gNU3sdo+OL0wNhqoVWhr3g6s1xYv72ol/pe/Unols=", "secret".Sha256());
        }

        [Fact]
        public void PublishedEventsAreKept()
        {
            var channel = Guid.NewGuid().ToString();
            var status = 0;
            new Pubnub(new PNConfiguration { PublishKey = "pub", SubscribeKey = "sub", Secure = false })
                .Publish().Channel(channel).Message(new EventPayload<string, Hashtable>("added", new Hashtable { ["id"] = 3 }))
                .Async(new PNPublishResultExt((result, s) => status = s.StatusCode));
            Assert.Equal(200, status);
            var message = Pubnub.Published.Single(p => p.Channel == channel).Message;
            Assert.Equal("added", (string)message["eventName"]);
            Assert.Equal(3, (int)message["geoJsonFeature"]["id"]);

            var hub = Guid.NewGuid().ToString();
            var client = EventHubClient.CreateFromConnectionString("Endpoint=sb://x.servicebus.windows.net/;SharedAccessKeyName=k;SharedAccessKey=v", hub);
            client.Send(new EventData(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { layerId = 3 }))));
            client.Close();
            Assert.Equal("{\"layerId\":3}", EventHubClient.Sent.Single(e => e.EventHub == hub).Body);
        }
    }
}
