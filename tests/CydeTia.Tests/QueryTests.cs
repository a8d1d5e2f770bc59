/*
 * Calls the public query, identify, find, legend and feature endpoints of the sample service and
 * checks the answers against the known sample cities and regions. Most requests are sent both as
 * GET and as a form POST with the same arguments, and both answers must agree. A few tests first
 * add rows or tables through Npgsql or set layer options through the admin client, then query the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

namespace CydeTia.Tests
{
    // Query (+ related records), Identify, Find, Legend, one feature and its HTML popup, on the sample
    // layers of Fixtures (points in Web Mercator metres after publishing).
    public class QueryTests
    {
        private static readonly SampleData S = Fixtures.Samples;
        private const double ParisX = 261845.706, ParisY = 6250564.350;   // EPSG:3857 of 2.3522, 48.8566

        /// <summary>
        /// GetStringAsync throws on a status that is not success, so any error JSON read through
        /// this helper arrives with a success status.
        /// </summary>
        private static JObject Get(string url)
        {
            using (var client = Site.Client())
                return JObject.Parse(client.GetStringAsync(url).Result);
        }

        /// <summary>
        /// Parses the body whatever the status, so it also reads error answers.
        /// </summary>
        private static JObject Post(string url, string form)
        {
            using (var client = Site.Client())
            {
                var content = new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded");
                return JObject.Parse(client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result);
            }
        }

        private static string[] Names(JObject answer, string key = "features") =>
            answer[key].Select(f => (string)f["attributes"]["name"]).ToArray();

        [Fact]
        public void QuerySelectsByWhereWithValuesAndGeometryGetAndPost()
        {
            // The where is population>3000000, URL-encoded; both answers are sorted by name, and
            // Madrid's point is in Web Mercator metres.
            const string args = "where=population%3E3000000&outFields=*&orderByFields=name&f=json";
            foreach (var answer in new[] { Get(S.CitiesUrl + "/Query?" + args), Post(S.CitiesUrl + "/Query", args) })
            {
                Assert.Equal(new[] { "Berlin", "Madrid" }, Names(answer));
                Assert.Equal(3645000, (int)answer["features"][0]["attributes"]["population"]);
                Assert.Equal("esriGeometryPoint", (string)answer["geometryType"]);
                var madrid = answer["features"][1]["geometry"];
                Assert.Equal(-412305.13, (double)madrid["x"], 1);
                Assert.Equal(4926696.67, (double)madrid["y"], 1);
            }
        }

        [Fact]
        public void QueryCountsIdsPagesFieldsAndReprojects()
        {
            // population<3500000 leaves two cities.
            Assert.Equal(2, (int)Get(S.CitiesUrl + "/Query?where=population%3C3500000&returnCountOnly=true&f=json")["count"]);
            var ids = Get(S.CitiesUrl + "/Query?where=name%3D'Paris'&returnIdsOnly=true&f=json");
            Assert.Equal("id", (string)ids["objectIdFieldName"]);
            Assert.Single(ids["objectIds"]);

            // Sorted by population descending, offset 1 with count 1 gives the second largest
            // city, Madrid; outFields=name limits the fields list to that one name, and
            // returnGeometry=false leaves the geometry null.
            var page = Get(S.CitiesUrl + "/Query?where=1%3D1&outFields=name&returnGeometry=false&orderByFields=population%20desc&resultOffset=1&resultRecordCount=1&f=json");
            Assert.Equal(new[] { "Madrid" }, Names(page));
            Assert.Null(page["features"][0]["geometry"]);
            Assert.Equal(new[] { "name" }, page["fields"].Select(f => (string)f["name"]));

            // outSR=4326 turns the stored metres back into degrees.
            var lonLat = Get(S.CitiesUrl + "/Query?where=name%3D'Paris'&outSR=4326&f=json")["features"][0]["geometry"];
            Assert.Equal(2.3522, (double)lonLat["x"], 4);
            Assert.Equal(48.8566, (double)lonLat["y"], 4);
        }

        [Fact]
        public void QuerySpatialFilters()
        {
            string q = "&outFields=name&returnGeometry=false&orderByFields=name&f=json";
            // envelope in Web Mercator, then the same box in longitude/latitude (inSR)
            Assert.Equal(new[] { "Paris" }, Names(Get(S.CitiesUrl + "/Query?geometryType=esriGeometryEnvelope&geometry=0,6000000,500000,6500000" + q)));
            // Longitude 0 to 20 and latitude 45 to 55 hold Paris and Berlin; Madrid is further
            // south, near latitude 40.
            Assert.Equal(new[] { "Berlin", "Paris" }, Names(Get(S.CitiesUrl + "/Query?geometryType=esriGeometryEnvelope&inSR=4326&geometry=0,45,20,55" + q)));
            // a point intersecting the North region; a polygon around Paris
            string point = Uri.EscapeDataString("{\"x\":1000000,\"y\":7000000}");
            Assert.Equal(new[] { "North" }, Names(Get(S.RegionsUrl + "/Query?geometryType=esriGeometryPoint&spatialRel=esriSpatialRelIntersects&geometry=" + point + q)));
            // A closed square from 200000 to 300000 in x and from 6200000 to 6300000 in y around
            // Paris's point.
            string ring = Uri.EscapeDataString("{\"rings\":[[[200000,6200000],[300000,6200000],[300000,6300000],[200000,6300000],[200000,6200000]]]}");
            Assert.Equal(new[] { "Paris" }, Names(Get(S.CitiesUrl + "/Query?geometryType=esriGeometryPolygon&spatialRel=esriSpatialRelIntersects&geometry=" + ring + q)));
            // the query geometry within a region, and containing a city
            Assert.Equal(new[] { "North" }, Names(Get(S.RegionsUrl + "/Query?geometryType=esriGeometryPoint&spatialRel=esriSpatialRelWithin&geometry=" + point + q)));
            Assert.Equal(new[] { "Paris" }, Names(Get(S.CitiesUrl + "/Query?geometryType=esriGeometryPolygon&spatialRel=esriSpatialRelContains&geometry=" + ring + q)));
        }

        [Fact]
        public void QueryErrorsAnswerTheProgramsErrorJson()
        {
            // The unknown name passes WhereClause as a column of the layer's table, so the failure
            // comes only when the query runs, and it is answered as code 400 in a JSON body.
            var badWhere = Get(S.CitiesUrl + "/Query?where=nosuchcolumn%3D1&f=json");
            Assert.Equal(400, (int)badWhere["error"]["code"]);
            using (var client = Site.Client())
            {
                // A layer index that does not exist gets a status that is not success and an
                // ExceptionMessage.
                var missing = client.GetAsync(S.ServiceUrl + "/99/Query?where=1%3D1&f=json").Result;
                Assert.False(missing.IsSuccessStatusCode);
                Assert.Equal("Layer not found.", (string)JObject.Parse(missing.Content.ReadAsStringAsync().Result)["ExceptionMessage"]);
            }
        }

        [Fact]
        public void QueryRelatedRecordsGetAndPost()
        {
            int parisId, berlinId;
            using (var db = Fixtures.OpenDefaultDatabase(S.DefaultConnection))
            {
                Func<string, int> id = name => (int)new NpgsqlCommand("select id from sample_cities where name = '" + name + "'", db).ExecuteScalar();
                parisId = id("Paris");
                berlinId = id("Berlin");
                // Paris gets two sights; only North gets a capital, Berlin, and every other
                // region's capital_id is set to null by the CASE.
                new NpgsqlCommand("create table if not exists \"CitySights\" (id serial primary key, city_id int references sample_cities (id), title varchar(100));" +
                    "truncate \"CitySights\"; insert into \"CitySights\" (city_id, title) values (" + parisId + ", 'Louvre'), (" + parisId + ", 'Orsay');" +
                    // a related table that is a published layer of the same service too
                    "alter table sample_regions add column if not exists capital_id int references sample_cities (id);" +
                    "update sample_regions set capital_id = case name when 'North' then " + berlinId + " end", db).ExecuteNonQuery();
            }
            // Each relationship's id is the relationshipId used below: 0 for the sights table, 1
            // for the regions layer.
            string relationships = "[{\"id\":0,\"Name\":\"CitySights\",\"document\":\"CitySights\",\"DatasetResourceName\":\"public.CitySights\",\"JoinPredicates\":null}," +
                "{\"id\":1,\"Name\":\"sample_regions\",\"document\":\"sample_regions\",\"DatasetResourceName\":\"public.sample_regions\",\"JoinPredicates\":null}]";
            Assert.Null(Fixtures.Post(S.Admin, "Admin/SaveRelatedTables", ("layerId", S.CitiesLayerId.ToString()), ("relatetionShips", relationships))["Error"]);

            // The groups follow the objectIds order: Paris has Louvre and Orsay, and Berlin has an
            // empty group.
            string args = "objectIds=" + parisId + "," + berlinId + "&relationshipId=0&f=json";
            foreach (var answer in new[] { Get(S.CitiesUrl + "/QueryRelatedRecords?" + args), Post(S.CitiesUrl + "/QueryRelatedRecords", args) })
            {
                var groups = answer["relatedRecordGroups"];
                Assert.Equal(new[] { "Louvre", "Orsay" }, groups[0]["relatedRecords"].Select(r => (string)r["attributes"]["title"]).OrderBy(t => t));
                Assert.Equal(berlinId, (int)groups[1]["objectId"]);
                Assert.Empty(groups[1]["relatedRecords"]);
            }
            // Through the regions relation Paris is no region's capital, while Berlin is North's.
            string regions = "objectIds=" + parisId + "," + berlinId + "&relationshipId=1&f=json";
            foreach (var answer in new[] { Get(S.CitiesUrl + "/QueryRelatedRecords?" + regions), Post(S.CitiesUrl + "/QueryRelatedRecords", regions) })
            {
                Assert.Empty(answer["relatedRecordGroups"][0]["relatedRecords"]);
                Assert.Equal("North", (string)answer["relatedRecordGroups"][1]["relatedRecords"].Single()["attributes"]["name"]);
            }
        }

        [Fact]
        public void TheTimeFieldSetWithTheFieldsFiltersQueriesByTime()
        {
            using (var layer = new TemporaryLayer("timed_events", "create table timed_events (id serial primary key, name varchar(20), happened date, geom geometry); " +
                "insert into timed_events (name, happened, geom) values ('a', '2010-05-01', 'SRID=4326;POINT(1 41)'), ('b', '2015-03-01', 'SRID=4326;POINT(2 42)'), ('c', '2020-01-01', 'SRID=4326;POINT(3 43)')"))
            {
                var fields = (JArray)Fixtures.Get(S.Admin, "Field/GetFields/" + layer.LayerId)["Fields"];
                int timeFieldId = (int)fields.Single(f => (string)f["Name"] == "happened")["Id"];
                // Saves the layer's own field list back with happened as the time field, which
                // enables time filtering.
                Fixtures.PostJson(S.Admin, "Field/PostField", new { fields, layerId = layer.LayerId, isSupportTime = true, timeFieldId, filterExpression = "" });

                // Milliseconds from the Unix epoch to January 1 of the given year in UTC;
                // From(1970) is 0.
                long From(int year) => (long)(new DateTime(year, 1, 1, 0, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                // The window from 2009 to 2016 holds the 2010 and 2015 rows and leaves out 2020.
                var answer = Get(layer.ServiceUrl + "/0/query?where=1%3D1&outFields=name&time=" + From(2009) + "," + From(2016) + "&f=json");
                Assert.Equal(new[] { "a", "b" }, Names(answer).OrderBy(n => n));
            }
        }

        [Fact]
        public void IdentifyFindsTheFeatureUnderThePoint()
        {
            // mapExtent spans 3,000,000 m over 400 pixels, which is 7500 m per pixel, so a
            // tolerance of 5 pixels reaches about 37500 m around Paris. The POST sends the same
            // arguments in the URL with an empty body.
            string args = "geometry=" + ParisX + "," + ParisY + "&geometryType=esriGeometryPoint&tolerance=5&mapExtent=-1000000,4000000,2000000,7000000&imageDisplay=400,400,96&layers=all&f=json";
            foreach (var answer in new[] { Get(S.ServiceUrl + "/Identify?" + args), Post(S.ServiceUrl + "/Identify?" + args, "") })
            {
                var result = Assert.Single(answer["results"]);
                Assert.Equal("Paris", (string)result["value"]);
                Assert.Equal(S.CitiesIndex, (int)result["layerId"]);
                Assert.Equal(ParisX, (double)result["geometry"]["x"], 1);
            }
        }

        [Fact]
        public void FindSearchesTextAcrossLayers()
        {
            // Ber is matched as part of the name, and across both layers only Berlin matches.
            var answer = Get(S.ServiceUrl + "/Find?searchText=Ber&searchFields=name&layers=" + S.CitiesIndex + "," + S.RegionsIndex + "&f=json");
            var result = Assert.Single(answer["results"]);
            Assert.Equal("Berlin", (string)result["attributes"]["name"]);
            Assert.Equal("name", (string)result["foundFieldName"]);
            Assert.Equal("Search text is required", (string)Post(S.ServiceUrl + "/Find?layers=0&f=json", "")["message"]);
        }

        [Fact]
        public void LegendOfTheServiceAndOfALayer()
        {
            var service = Get(S.ServiceUrl + "/legend?f=json")["layers"];
            // Subset allows other layers in the service legend, as long as both sample layers are
            // there.
            Assert.Subset(new HashSet<int>(service.Select(l => (int)l["layerId"])), new HashSet<int> { S.CitiesIndex, S.RegionsIndex });
            var layer = Assert.Single(Get(S.RegionsUrl + "/legend?f=json")["layers"]);
            var item = Assert.Single(layer["legend"]);
            Assert.Equal("Features", (string)item["label"]);
            Assert.Equal("image/png", (string)item["contentType"]);
            Assert.StartsWith("iVBORw0KGgo", (string)item["imageData"]);   // a PNG
        }

        [Fact]
        public void OneFeatureAndItsHtmlPopup()
        {
            int northId;
            using (var db = Fixtures.OpenDefaultDatabase(S.DefaultConnection))
                northId = (int)new NpgsqlCommand("select id from sample_regions where name = 'North'", db).ExecuteScalar();

            // North's ring has five points: a square whose first point is repeated to close it.
            var feature = Get(S.RegionsUrl + "/" + northId + "?f=json")["feature"];
            Assert.Equal(100, (int)feature["attributes"]["population"]);
            Assert.Equal(5, feature["geometry"]["rings"][0].Count());
            // A feature id that does not exist is answered as code 400 in the body.
            Assert.Equal(400, (int)Get(S.RegionsUrl + "/999999?f=json")["error"]["code"]);

            using (var client = Site.Client())
            {
                // PopupType 2 is the HTML text type; {name} and {population} are filled from the
                // feature's attributes.
                var popup = new StringContent("{\"Id\":" + S.RegionsLayerId + ",\"PopupType\":2,\"PopupContent\":\"<b>{name}</b> {population}\"}", Encoding.UTF8, "application/json");
                Assert.False((bool)JObject.Parse(S.Admin.PostAsync("Admin/UpdatePopupContent", popup).Result.Content.ReadAsStringAsync().Result)["IsError"]);
                Assert.Equal("<b>North</b> 100", (string)Get(S.RegionsUrl + "/" + northId + "/HtmlPopup?f=json")["content"]);
                // Without f=json the popup comes back as a page that holds the same filled
                // content.
                Assert.Contains("<b>North</b> 100", client.GetStringAsync(S.RegionsUrl + "/" + northId + "/HtmlPopup").Result);
            }
        }
    }
}
