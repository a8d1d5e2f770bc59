using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace CydeTia.Tests
{
    // Shared data of the running site, made once per test run through the program's own jobs and safe to make again
    // on the same database (what exists is found and kept):
    // - Admin(): the first admin (POST /Account/CreateLogin, refused once a user exists) signed in (/Account/Login cookie);
    // - Samples: tables `sample_cities` (points) and `sample_regions` (polygons) in the default connection's database,
    //   written in SRID 4326 (longitude, latitude) into plain `geometry` columns, published as folder "Samples",
    //   MapServer service "Cities" (anonymous access) and layers "sample_cities" / "sample_regions" through
    //   /Admin/PostFolder, /Admin/PostService and /Admin/GenerateHibernateConfig. Publishing reprojects the rows to Web
    //   Mercator and stamps them SRID 102100 (ServiceLayerHelpers.ReprojectLayerFeatures), so the tables then hold metres.
    public static class Fixtures
    {
        public const string AdminUser = "admin";
        public const string AdminPassword = "Admin-pass1";

        private static readonly Lazy<SampleData> samples = new Lazy<SampleData>(SampleData.Publish);

        public static SampleData Samples => samples.Value;

        /// <summary>A client signed in as the admin (creates the first admin on a fresh database).</summary>
        public static HttpClient Admin()
        {
            var client = Site.Client(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });
            lock (samples) // test classes run in parallel: one CreateLogin at a time (the second is refused, not raced)
                Post(client, "Account/CreateLogin", ("UserName", AdminUser), ("Password", AdminPassword));
            var login = Post(client, "Account/Login", ("UserName", AdminUser), ("Password", AdminPassword));
            if ((bool)login["failure"])
                throw new InvalidOperationException("Admin login refused: " + login);
            return client;
        }

        /// <summary>POSTs form fields and reads the JSON answer (fails on a non-2xx status).</summary>
        public static JObject Post(HttpClient client, string path, params (string Name, string Value)[] fields)
        {
            var form = new FormUrlEncodedContent(fields.Select(f => new KeyValuePair<string, string>(f.Name, f.Value)));
            return Read(client.PostAsync(path, form).Result, path);
        }

        /// <summary>POSTs a JSON body (as the admin UI does) and reads the JSON answer.</summary>
        public static JObject PostJson(HttpClient client, string path, object body)
        {
            var content = new StringContent(JToken.FromObject(body).ToString(), System.Text.Encoding.UTF8, "application/json");
            return Read(client.PostAsync(path, content).Result, path);
        }

        public static JObject Get(HttpClient client, string path) => Read(client.GetAsync(path).Result, path);

        private static JObject Read(HttpResponseMessage response, string path)
        {
            string body = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException(path + " answered " + (int)response.StatusCode + ": " + body.Substring(0, Math.Min(body.Length, 2000)));
            var token = JToken.Parse(body);
            return token as JObject ?? new JObject { ["value"] = token };
        }

        /// <summary>A connection to the default data connection's database (the catalog's, from GetConnections and the
        /// BSpatialEntities connection string of web/Web.config for the password).</summary>
        public static NpgsqlConnection OpenDefaultDatabase(JObject defaultConnection)
        {
            var builder = new NpgsqlConnectionStringBuilder(ReadWebConfigConnectionString("BSpatialEntities"))
            {
                Host = (string)defaultConnection["Name"],
                Database = (string)defaultConnection["DatabaseName"],
                Username = (string)defaultConnection["UserName"]
            };
            var connection = new NpgsqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>The password of the default data connection (web/Web.config, BSpatialEntities).</summary>
        public static string DefaultDatabasePassword => new NpgsqlConnectionStringBuilder(ReadWebConfigConnectionString("BSpatialEntities")).Password;

        public static void Execute(NpgsqlConnection db, string sql)
        {
            using (var command = new NpgsqlCommand(sql, db))
                command.ExecuteNonQuery();
        }

        private static string ReadWebConfigConnectionString(string name)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "web", "Web.config");
                if (File.Exists(path))
                    return XDocument.Load(path).Descendants("add").First(e => (string)e.Attribute("name") == name).Attribute("connectionString").Value;
            }
            throw new FileNotFoundException("web/Web.config not found above " + AppDomain.CurrentDomain.BaseDirectory);
        }
    }

    /// <summary>A table made for one test in the default connection's database (SQL run after it is dropped), published
    /// alone (layer 0) in MapServer service "Layer" (anonymous access) of a folder of its own, which Dispose deletes.</summary>
    public sealed class TemporaryLayer : IDisposable
    {
        private readonly HttpClient admin = Fixtures.Samples.Admin;
        public readonly int FolderId, ServiceId, LayerId;
        public readonly string ServiceUrl;

        public TemporaryLayer(string table, string sql)
        {
            using (var db = Fixtures.OpenDefaultDatabase(Fixtures.Samples.DefaultConnection))
                Fixtures.Execute(db, "drop table if exists " + table + "; " + sql);
            var leftover = Fixtures.Get(admin, "Admin/GetMetadataTree")["MetadataTree"].FirstOrDefault(f => (string)f["Name"] == table);
            if (leftover != null)
                Fixtures.Post(admin, "Admin/DeleteMetadata", ("id", (string)leftover["Id"]), ("type", "Folder"));
            FolderId = (int)Fixtures.Post(admin, "Admin/PostFolder", ("Name", table))["Folder"]["Id"];
            ServiceId = (int)Fixtures.Post(admin, "Admin/PostService", ("Name", "Layer"), ("FolderId", FolderId.ToString()),
                ("ConnectionId", (string)Fixtures.Samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"), ("IsAllowAnonymous", "true"),
                ("MaxRecordCount", "1000"))["ServiceConfig"]["Id"];
            LayerId = (int)Fixtures.Post(admin, "Admin/GenerateHibernateConfig", ("serviceId", ServiceId.ToString()), ("layerName", table),
                ("TableName", table), ("isODataEnabled", "false"))["LayerConfig"]["Id"];
            ServiceUrl = Site.Url + "/cydetia/rest/services/" + table + "/Layer/MapServer";
        }

        public void Dispose()
        {
            Fixtures.Post(admin, "Admin/DeleteMetadata", ("id", FolderId.ToString()), ("type", "Folder"));
        }
    }

    public sealed class SampleFeature
    {
        public string Name;
        public int Population;
        public double Lon, Lat;
    }

    public sealed class SampleData
    {
        public const string FolderName = "Samples", ServiceName = "Cities", CitiesTable = "sample_cities", RegionsTable = "sample_regions";

        public static readonly SampleFeature[] Cities =
        {
            new SampleFeature { Name = "Paris", Population = 2148000, Lon = 2.3522, Lat = 48.8566 },
            new SampleFeature { Name = "Berlin", Population = 3645000, Lon = 13.405, Lat = 52.52 },
            new SampleFeature { Name = "Madrid", Population = 3223000, Lon = -3.7038, Lat = 40.4168 },
        };

        // regions: name, population, polygon WKT (SRID 4326)
        public static readonly (string Name, int Population, string Wkt)[] Regions =
        {
            ("North", 100, "POLYGON((0 50,15 50,15 55,0 55,0 50))"),
            ("South", 200, "POLYGON((-5 38,5 38,5 45,-5 45,-5 38))"),
        };

        public HttpClient Admin { get; private set; }
        public JObject DefaultConnection { get; private set; }
        public int FolderId { get; private set; }
        public int ServiceId { get; private set; }
        public int CitiesLayerId { get; private set; }   // catalog layer ids (admin jobs)
        public int RegionsLayerId { get; private set; }
        public int CitiesIndex { get; private set; }     // the layers' ids in the service's REST URLs (UIId)
        public int RegionsIndex { get; private set; }

        /// <summary>http://host/cydetia/rest/services/Samples/Cities/MapServer</summary>
        public string ServiceUrl => Site.Url + "/cydetia/rest/services/" + FolderName + "/" + ServiceName + "/MapServer";
        public string CitiesUrl => ServiceUrl + "/" + CitiesIndex;
        public string RegionsUrl => ServiceUrl + "/" + RegionsIndex;

        internal static SampleData Publish()
        {
            var data = new SampleData { Admin = Fixtures.Admin() };
            HttpClient admin = data.Admin;
            data.DefaultConnection = (JObject)Fixtures.Get(admin, "Connection/GetConnections")["Connections"].First(c => (bool)c["IsDefault"]);

            using (var db = Fixtures.OpenDefaultDatabase(data.DefaultConnection))
            {
                CreateTable(db, CitiesTable, Cities.Select(c => (c.Name, c.Population, FormattableString.Invariant($"POINT({c.Lon} {c.Lat})"))));
                CreateTable(db, RegionsTable, Regions);
            }

            JToken tree = Fixtures.Get(admin, "Admin/GetMetadataTree")["MetadataTree"];
            JToken folder = tree.FirstOrDefault(f => (string)f["Name"] == FolderName);
            data.FolderId = folder != null ? (int)folder["Id"]
                : (int)Fixtures.Post(admin, "Admin/PostFolder", ("Name", FolderName))["Folder"]["Id"];

            JToken service = folder?["Nodes"].FirstOrDefault(s => (string)s["Name"] == ServiceName);
            data.ServiceId = service != null ? (int)service["Id"]
                : (int)Fixtures.Post(admin, "Admin/PostService", ("Name", ServiceName), ("FolderId", data.FolderId.ToString()),
                    ("ConnectionId", (string)data.DefaultConnection["Id"]), ("ServiceType", "MapServer"), ("IsAllowAnonymous", "true"),
                    ("MaxRecordCount", "1000"))["ServiceConfig"]["Id"];

            var layers = service?["Nodes"].ToDictionary(l => (string)l["Name"], l => (int)l["Id"]) ?? new Dictionary<string, int>();
            foreach (string table in new[] { CitiesTable, RegionsTable }.Where(t => !layers.ContainsKey(t)))
            {
                JObject created = Fixtures.Post(admin, "Admin/GenerateHibernateConfig", ("serviceId", data.ServiceId.ToString()),
                    ("layerName", table), ("TableName", table), ("isODataEnabled", "false"));
                if ((bool)created["IsError"])
                    throw new InvalidOperationException("Publishing " + table + " refused: " + created);
                layers[table] = (int)created["LayerConfig"]["Id"];
            }
            data.CitiesLayerId = layers[CitiesTable];
            data.RegionsLayerId = layers[RegionsTable];

            var layerConfigs = Fixtures.Get(admin, "Admin/GetServiceSetting?serviceId=" + data.ServiceId)["ServiceConfig"]["LayerConfigs"];
            data.CitiesIndex = (int)layerConfigs.First(l => (int)l["Id"] == data.CitiesLayerId)["UIId"];
            data.RegionsIndex = (int)layerConfigs.First(l => (int)l["Id"] == data.RegionsLayerId)["UIId"];
            return data;
        }

        internal static void CreateTable(NpgsqlConnection db, string table, IEnumerable<(string Name, int Population, string Wkt)> rows)
        {
            using (var exists = new NpgsqlCommand("select to_regclass(@t) is not null", db))
            {
                exists.Parameters.AddWithValue("t", "public." + table);
                if ((bool)exists.ExecuteScalar())
                    return;
            }
            using (var create = new NpgsqlCommand("create table " + table + " (id serial primary key, name varchar(100), population int, geom geometry)", db))
                create.ExecuteNonQuery();
            foreach (var row in rows)
            {
                using (var insert = new NpgsqlCommand("insert into " + table + " (name, population, geom) values (@n, @p, ST_GeomFromText(@g, 4326))", db))
                {
                    insert.Parameters.AddWithValue("n", row.Name);
                    insert.Parameters.AddWithValue("p", row.Population);
                    insert.Parameters.AddWithValue("g", row.Wkt);
                    insert.ExecuteNonQuery();
                }
            }
        }
    }
}
