/*
 * Checks a sample layer's field mapping through the admin field routes. The four columns are
 * listed, and an alias posted for population is served by the layer's anonymous REST JSON. The
 * mapping then syncs to the table with no errors, and a non-date column is refused as the time
 * field.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CydeTia.Tests
{
    // A layer's fields (aliases, display field, time field) and the check of its mapping against the table.
    [Collection(SequentialCollection.Name)]
    public class FieldTests
    {
        [Fact]
        public void FieldAliasesAreSavedAndServed()
        {
            var samples = Fixtures.Samples;
            int layerId = samples.RegionsLayerId;
            var fields = (JArray)Fixtures.Get(samples.Admin, "Field/GetFields/" + layerId)["Fields"];
            Assert.Equal(new[] { "geom", "id", "name", "population" }, fields.Select(f => (string)f["Name"]).OrderBy(n => n));

            // Two rounds: a new alias, then the column's own name, so the alias equals the column
            // name after the loop.
            foreach (string alias in new[] { "Inhabitants", "population" })
            {
                fields.Single(f => (string)f["Name"] == "population")["Alia"] = alias;
                Fixtures.PostJson(samples.Admin, "Field/PostField", new { fields, layerId, isSupportTime = false, filterExpression = "" });
                var served = Fixtures.Get(Site.Client(), samples.RegionsUrl + "?f=json")["fields"];
                Assert.Equal(alias, (string)served.Single(f => (string)f["name"] == "population")["alias"]);
            }

            Assert.Empty(Fixtures.PostJson(samples.Admin, "Field/SyncLayerToTable", new { fields, layerId, isSupportTime = false }));
            var notADate = Fixtures.Post(samples.Admin, "Admin/UpdateLayerTimeFieldId", ("layerId", layerId.ToString()),
                ("timeFieldId", (string)fields.Single(f => (string)f["Name"] == "population")["Id"]));
            Assert.Equal("The time field must be a date field.", (string)notADate["Error"]);
        }
    }
}
