using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // J1: browsing the catalog (folders, services, layers) in HTML and JSON, and the catalog-disabled setting.
    public class CatalogTests
    {
        [Fact]
        public void PublishedServiceAndLayersAreBrowsedAsJson()
        {
            var samples = Fixtures.Samples;
            using (var client = Site.Client())
            {
                var service = JObject.Parse(client.GetStringAsync(samples.ServiceUrl + "?f=json").Result);
                Assert.Contains(service["layers"], l => (string)l["name"] == SampleData.CitiesTable);
            }
        }
    }
}
