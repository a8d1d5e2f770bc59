using System;
using System.Net.Http;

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
}
