/*
 * Requests "Error" and "Error/NotFound" from the running site and expects the first to render a
 * page headed "Error" with 200 OK and the second a page headed "Not found" with 404.
 */
using System.Net;
using Xunit;

namespace CydeTia.Tests
{
    public class StartTests
    {
        [Fact]
        public void RouteTableFromApplicationStartSendsErrorRoutesToErrorController()
        {
            using (var client = Site.Client())
            {
                var found = client.GetAsync("Error").Result;
                Assert.Equal(HttpStatusCode.OK, found.StatusCode);
                Assert.Contains("<h1>Error</h1>", found.Content.ReadAsStringAsync().Result);

                // The NotFound action answers with a real 404 status, not only a 404-looking page.
                var notFound = client.GetAsync("Error/NotFound").Result;
                Assert.Equal(HttpStatusCode.NotFound, notFound.StatusCode);
                Assert.Contains("<h1>Not found</h1>", notFound.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
