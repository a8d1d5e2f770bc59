/*
 * Stores three renderers in turn on the sample regions layer through the admin endpoint, checks
 * each through the anonymous layer and legend endpoints, and then restores the layer's original
 * drawing info. It also lists icons and renderer styles, and uploads an icon both by link and as a
 * file. It runs in the sequential collection because it changes the shared regions layer.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Renderers stored on a layer and read back (layer drawing info, legend), icons listed and uploaded.
    [Collection(SequentialCollection.Name)]
    public class RendererTests
    {
        /// <summary>
        /// One solid fill symbol with a 1-wide outline, reused for every renderer and class so only
        /// labels and types differ.
        /// </summary>
        private const string Fill = "{\"type\":\"esriSFS\",\"style\":\"esriSFSSolid\",\"color\":[200,0,0,255],\"outline\":{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[0,0,0,255],\"width\":1}}";

        [Fact]
        public void UniqueValueAndClassBreakRenderersAreStoredAndReadBack()
        {
            var samples = Fixtures.Samples;
            var anonymous = Site.Client();
            // The original drawing info is kept in compact form so the finally block can post it
            // back unchanged.
            string original = Fixtures.Get(anonymous, samples.RegionsUrl + "?f=json")["drawingInfo"].ToString(Formatting.None);
            // Each pair holds a drawing and the legend labels it should produce, with the default
            // symbol's Features label first. Breaks at 150 and 300 above minValue 0 give the
            // labels 0.00 - 150.00 and 150.00 - 300.00, printed to two decimals.
            var renderers = new[]
            {
                ("{\"renderer\":{\"type\":\"uniqueValue\",\"field1\":\"name\",\"defaultSymbol\":" + Fill + ",\"uniqueValueInfos\":[" +
                    "{\"value\":\"North\",\"symbol\":" + Fill + "},{\"value\":\"South\",\"symbol\":" + Fill + "}]}}", new[] { "Features", "North", "South" }),
                ("{\"renderer\":{\"type\":\"classBreaks\",\"field\":\"population\",\"minValue\":0,\"defaultSymbol\":" + Fill + ",\"classBreakInfos\":[" +
                    "{\"classMaxValue\":150,\"symbol\":" + Fill + "},{\"classMaxValue\":300,\"symbol\":" + Fill + "}]}}", new[] { "Features", "0.00 - 150.00", "150.00 - 300.00" }),
                ("{\"renderer\":{\"type\":\"simple\",\"symbol\":" + Fill + "}}", new[] { "Features" }),
            };
            try
            {
                foreach (var (drawing, labels) in renderers)
                {
                    // layerVisibleRange 0 is sent with every save, including the restore.
                    var saved = Fixtures.Post(samples.Admin, "Renderer/PostRenderer", ("drawing", drawing), ("layerId", samples.RegionsLayerId.ToString()), ("layerVisibleRange", "0"));
                    Assert.False((bool)saved["Error"]);
                    var layer = Fixtures.Get(anonymous, samples.RegionsUrl + "?f=json");
                    // Only the renderer type is compared, not the stored symbols.
                    Assert.Equal(JObject.Parse(drawing)["renderer"]["type"], layer["drawingInfo"]["renderer"]["type"]);
                    var legend = Fixtures.Get(anonymous, samples.RegionsUrl + "/legend?f=json")["layers"][0]["legend"];
                    Assert.Equal(labels, legend.Select(l => (string)l["label"]));
                    Assert.All(legend, l => Assert.NotEmpty((string)l["imageData"]));
                }
            }
            finally
            {
                // Runs even after a failed assertion so later tests see the original renderer. Its
                // answer is not checked.
                Fixtures.Post(samples.Admin, "Renderer/PostRenderer", ("drawing", original), ("layerId", samples.RegionsLayerId.ToString()), ("layerVisibleRange", "0"));
            }
        }

        [Fact]
        public void IconsAreListedAndUploadedByLinkOrFile()
        {
            var admin = Fixtures.Admin();
            // Icon paths are relative to the site root, which is how the icon is fetched next.
            Assert.Contains(Fixtures.Get(admin, "Renderer/ListIcons")["Data"], i => (string)i["iconFilePath"] == "IconFiles/marker-red.png");
            Assert.Equal(new[] { "simple", "uniqueValue", "classBreaks" }, Fixtures.Get(admin, "Renderer/GetRendererInfo")["DrawingStyleList"].Select(s => (string)s["Description"]));

            // The original bytes serve as the reference for both uploads.
            byte[] icon = admin.GetByteArrayAsync("IconFiles/marker-red.png").Result;
            // The link points back at the site's own icon, so both uploads should store identical
            // bytes.
            string byLink = (string)Fixtures.Post(admin, "Renderer/UploadImageByLink", ("url", Site.Url + "/IconFiles/marker-red.png"))["Src"];
            var form = new MultipartFormDataContent { { new ByteArrayContent(icon), "file", "mine.png" } };
            var uploaded = JObject.Parse(admin.PostAsync("Renderer/UploadImageDirectly", form).Result.Content.ReadAsStringAsync().Result);
            foreach (string src in new[] { byLink, (string)uploaded["Src"] })
            {
                // Both uploads land under the upload folder, and each stored file must match the
                // source byte for byte.
                Assert.StartsWith("/Images/MapIcons/Upload/", src);
                Assert.Equal(icon, admin.GetByteArrayAsync(src.TrimStart('/')).Result);
            }

            // A link to a non-image file is refused, with a message naming the accepted .png
            // extension.
            var refused = Fixtures.Post(admin, "Renderer/UploadImageByLink", ("url", Site.Url + "/setup.exe"));
            Assert.True((bool)refused["Error"]);
            Assert.Contains(".png", (string)refused["Message"]);
        }
    }
}
