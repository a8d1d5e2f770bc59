using Xunit;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

// The tests share one running site and its catalog, which several of them change: they run one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CydeTia.Tests
{
    // The running site (scripts/test.sh starts it before the tests).
    public static class Site
    {
        /// <summary>
        /// The trailing slash is trimmed because Client adds exactly one.
        /// </summary>
        public static readonly string Url = (Environment.GetEnvironmentVariable("CYDETIA_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');

        static Site()
        {
            // Npgsql's spatial types for the program's classes run in this process: registered before this process's
            // first database connection (Npgsql applies them to connection pools made after)
            CydeTia.Sessions.SpatialTypeMapping.EnsureRegistered();
        }

        public static HttpClient Client(HttpClientHandler handler = null)
        {
            // Redirects are not followed, so the tests see them as they are sent. Three minutes
            // allows for slow first requests.
            return new HttpClient(handler ?? new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(Url + "/"), Timeout = TimeSpan.FromMinutes(3) };
        }

        /// <summary>Restarts the site's application as an edit of its Web.config does (the folder scripts/build.sh lays
        /// out, .run/site), and waits until the new one answers: the tokens kept in memory are then gone.</summary>
        public static void Restart()
        {
            Fixtures.Admin().Dispose();
            // A token from before the restart; once CheckLogin reports it unauthenticated, the new
            // application is the one answering.
            string token = (string)Fixtures.Post(Client(), "cydetia/tokens", ("username", Fixtures.AdminUser), ("password", Fixtures.AdminPassword))["token"];
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // This climbs from the test binaries toward the checkout root; if no
            // .run/site/Web.config lies above, dir becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, ".run", "site", "Web.config")))
                dir = dir.Parent;
            // Changing Web.config's write time makes the application restart.
            File.SetLastWriteTimeUtc(Path.Combine(dir.FullName, ".run", "site", "Web.config"), DateTime.UtcNow);
            var clock = Stopwatch.StartNew();
            var poll = Client();
            // A shorter timeout here, so a request left unanswered fails within 30 s instead of 3
            // min.
            poll.Timeout = TimeSpan.FromSeconds(30);
            while (true)
            {
                try
                {
                    // While the old application still answers, the token stays valid and polling
                    // goes on.
                    if (!(bool)Fixtures.Get(poll, "Account/CheckLogin?token=" + token)["isAuthenticated"])
                        return;
                }
                // fastcgi-mono-server4 may leave a request that comes in while the old application unloads unanswered
                catch (AggregateException e) when (e.InnerException is TaskCanceledException)
                {
                }
                if (clock.Elapsed > TimeSpan.FromMinutes(2))
                    throw new TimeoutException("the site did not restart");
                Thread.Sleep(500);
            }
        }
    }

    // Tests that run the site's classes in the test process share their static state (HostConfigLoader's session factory and
    // host config): they run one class at a time.
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class InProcessCollection
    {
        /// <summary>
        /// Test classes join this collection through [Collection(InProcessCollection.Name)].
        /// </summary>
        public const string Name = "In-process site classes";
    }
}
