using Xunit;
using System;
using System.Net.Http;

// The tests share one running site and its catalog, which several of them change: they run one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydeTia.Tests
{
    // The running site (scripts/test.sh starts it before the tests).
    public static class Site
    {
        public static readonly string Url = (Environment.GetEnvironmentVariable("CYDETIA_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');

        static Site()
        {
            // Npgsql's spatial types for the program's classes run in this process: registered before this process's
            // first database connection (Npgsql applies them to connection pools made after)
            CydeTia.Sessions.SpatialTypeMapping.EnsureRegistered();
        }

        public static HttpClient Client(HttpClientHandler handler = null)
        {
            return new HttpClient(handler ?? new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Url + "/"), Timeout = TimeSpan.FromMinutes(3) };
        }
    }

    // Tests that run the site's classes in the test process share their static state (HostConfigLoader's session factory and
    // host config): they run one class at a time.
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class InProcessCollection
    {
        public const string Name = "In-process site classes";
    }
}
