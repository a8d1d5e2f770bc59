using System.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // Data connections (the default one seeded on first start from BSpatialEntities) and the Basic edition's limits.
    [Collection(SequentialCollection.Name)]
    public class ConnectionTests
    {
        [Fact]
        public void ConnectionsAreAddedAndDeleted_BasicListsAndServesTheDefaultOneOnly()
        {
            var samples = Fixtures.Samples;
            var admin = samples.Admin;
            var listed = Fixtures.Get(admin, "Connection/GetConnections")["Connections"];
            Assert.True((bool)listed.Single()["IsDefault"]);
            // Passwords are blanked in the listing, even for the admin.
            Assert.Equal("", (string)listed.Single()["Password"]);
            var databases = Fixtures.Post(admin, "Admin/ListDatabases", ("ServerName", (string)samples.DefaultConnection["Name"]),
                ("UserName", (string)samples.DefaultConnection["UserName"]), ("Password", Fixtures.DefaultDatabasePassword))["DatabaseInfos"];
            Assert.Contains(databases, d => (string)d["Name"] == (string)samples.DefaultConnection["DatabaseName"]);

            string id = (string)Fixtures.Post(admin, "Connection/PostConnection", ("Name", (string)samples.DefaultConnection["Name"]),
                ("DatabaseName", "postgres"), ("UserName", (string)samples.DefaultConnection["UserName"]), ("Password", Fixtures.DefaultDatabasePassword))["Connection"]["Id"];
            try
            {
                // Basic lists only the default connection, so the one just added has an Id but is
                // not listed.
                Assert.DoesNotContain(Fixtures.Get(admin, "Connection/GetConnections")["Connections"], c => (string)c["Id"] == id);
                var refused = Fixtures.Post(admin, "Admin/PostService", ("Name", "OtherDatabase"), ("FolderId", samples.FolderId.ToString()),
                    ("ConnectionId", id), ("ServiceType", "MapServer"));
                Assert.Contains("Multiple database connections", (string)refused["Error"]);
            }
            finally
            {
                // This runs even if the refusal check fails, so later tests still find a single
                // connection.
                Assert.False((bool)Fixtures.Post(admin, "Connection/DeleteConnection", ("id", id))["IsError"]);
            }
            // The default connection cannot be deleted.
            Assert.True((bool)Fixtures.Post(admin, "Connection/DeleteConnection", ("id", (string)samples.DefaultConnection["Id"]))["IsError"]);
        }
    }
}
