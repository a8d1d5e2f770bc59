using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using GeoCache.Caches.Disk;
using GeoCache.Extensions.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NMG.Core;
using NMG.Core.Domain;
using NMG.Core.Generator;
using NMG.Core.Reader;
using NMG.Core.TextFormatter;
using Npgsql;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using Xunit;

namespace CydeTia.Tests
{
    // The stand-ins in stubs/ for SharpKml, GeoJSON.Net, GeoCache, Microsoft.MapPoint.TileSystem and NMG, used the way the project calls them.
    public class StubLibraryTests
    {
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        [Fact]
        public void SharpKmlWritesKmlAndZipsItWithAddedFilesIntoKmz()
        {
            var document = new Document { Name = "Roads (MapServer)" };
            document.AtomLink = new SharpKml.Dom.Atom.Link { MediaType = "text/html", Href = new Uri("http://host/rest/services/Roads/MapServer"), Relation = "alternate" };
            var style = new SharpKml.Dom.Style
            {
                Id = "Primary",
                Line = new LineStyle { Color = new Color32(255, 0, 0, 255) },
                Polygon = new PolygonStyle { Fill = true, Outline = true, ColorMode = ColorMode.Normal, Color = new Color32(128, 16, 32, 64) }
            };
            document.AddStyle(style);
            var placemark = new Placemark { Name = "Main St", Description = new Description { Text = "<b>Main</b>" } };
            placemark.StyleUrl = new Uri("#Primary", UriKind.Relative);
            placemark.ExtendedData = new ExtendedData();
            placemark.ExtendedData.AddData(new Data { Name = "NAME", DisplayName = "Name", Value = "Main St" });
            var line = new SharpKml.Dom.LineString { Coordinates = new CoordinateCollection() };
            line.Coordinates.Add(new Vector { Latitude = -33.5, Longitude = 151.25 });
            line.Coordinates.Add(new Vector { Latitude = -33.6, Longitude = 151.3 });
            placemark.Geometry = line;
            document.AddFeature(placemark);

            var serializer = new Serializer();
            serializer.Serialize(new SharpKml.Dom.Kml { Feature = document });
            var kml = XDocument.Parse(serializer.Xml);
            Assert.Equal(Kml + "kml", kml.Root.Name);
            var doc = kml.Root.Element(Kml + "Document");
            Assert.Equal("Roads (MapServer)", doc.Element(Kml + "name").Value);
            Assert.Equal("alternate", doc.Element((XNamespace)"http://www.w3.org/2005/Atom" + "link").Attribute("rel").Value);
            Assert.Equal("ff0000ff", doc.Element(Kml + "Style").Element(Kml + "LineStyle").Element(Kml + "color").Value);
            Assert.Equal("80102040", doc.Element(Kml + "Style").Element(Kml + "PolyStyle").Element(Kml + "color").Value);
            var pm = doc.Element(Kml + "Placemark");
            Assert.Equal("#Primary", pm.Element(Kml + "styleUrl").Value);
            Assert.Equal("<b>Main</b>", pm.Element(Kml + "description").Value);
            Assert.Equal("Main St", pm.Element(Kml + "ExtendedData").Element(Kml + "Data").Element(Kml + "value").Value);
            Assert.Equal("151.25,-33.5 151.3,-33.6", string.Join(" ", pm.Element(Kml + "LineString").Element(Kml + "coordinates").Value.Split('\n')));

            var kmz = KmzFile.Create(KmlFile.Load(new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml))));
            kmz.AddFile("Primary.png", new byte[] { 1, 2, 3 });
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                kmz.Save(stream);
                bytes = stream.ToArray();
            }
            using (var zip = new ZipArchive(new MemoryStream(bytes)))
            {
                Assert.Equal(new[] { "doc.kml", "Primary.png" }, zip.Entries.Select(e => e.FullName).ToArray());
                using (var reader = new StreamReader(zip.GetEntry("doc.kml").Open()))
                {
                    Assert.Equal("Main St", XDocument.Parse(reader.ReadToEnd()).Descendants(Kml + "Placemark").Single().Element(Kml + "name").Value);
                }
            }
        }

        [Fact]
        public void GeoJsonFeatureCollectionSerializesAsGeoJson()
        {
            var point = new GeoJSON.Net.Geometry.Point(new GeoJSON.Net.Geometry.Position(-33.5, 151.25));
            var polygon = new GeoJSON.Net.Geometry.Polygon(new List<List<List<double>>>
            {
                new List<List<double>> { new List<double> { 0, 0 }, new List<double> { 1, 0 }, new List<double> { 1, 1 }, new List<double> { 0, 0 } }
            });
            var collection = new GeoJSON.Net.Feature.FeatureCollection(new List<GeoJSON.Net.Feature.Feature>
            {
                new GeoJSON.Net.Feature.Feature(point, new Dictionary<string, object> { { "NAME", "A" } }, null),
                new GeoJSON.Net.Feature.Feature(polygon, new Dictionary<string, object>(), "7")
            });
            var json = JObject.Parse(JsonConvert.SerializeObject(collection));
            Assert.Equal("FeatureCollection", (string)json["type"]);
            var first = json["features"][0];
            Assert.Equal("Feature", (string)first["type"]);
            Assert.Null(first["id"]);
            Assert.Equal("Point", (string)first["geometry"]["type"]);
            Assert.Equal(new[] { 151.25, -33.5 }, first["geometry"]["coordinates"].Select(v => (double)v).ToArray());
            Assert.Equal("A", (string)first["properties"]["NAME"]);
            var second = json["features"][1];
            Assert.Equal("7", (string)second["id"]);
            Assert.Equal("Polygon", (string)second["geometry"]["type"]);
            Assert.Equal(4, second["geometry"]["coordinates"][0].Count());
        }

        [Fact]
        public void DiskCacheKeepsTilesAsFilesPerLayerLevelColumnRow()
        {
            var dir = Path.Combine(Path.GetTempPath(), "cydetia-tiles-" + Guid.NewGuid().ToString("N"));
            try
            {
                var cache = new DiskCache { BaseDir = dir + "\\" };
                var tile = new Tile(new MetaLayer("_alllayers/12"), 35, 227, 9);
                Assert.Null(cache.Get(tile));
                Assert.Equal(new byte[] { 7, 8 }, cache.Set(tile, new byte[] { 7, 8 }));
                Assert.Equal(new byte[] { 7, 8 }, cache.Get(tile));
                Assert.Equal(new byte[] { 7, 8 }, File.ReadAllBytes(Path.Combine(dir, "_alllayers", "12", "09", "000", "000", "035", "000", "000", "227.jpeg")));
                Assert.Null(cache.Get(new Tile(new MetaLayer("_alllayers/12"), 36, 227, 9)));
            }
            finally
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void TileSystemTurnsWebMercatorMetresIntoGlobalPixels()
        {
            Microsoft.MapPoint.TileSystem.MetersToPixels(0, 0, 1, out var x, out var y);
            Assert.Equal(256, x);
            Assert.Equal(256, y);
            Microsoft.MapPoint.TileSystem.MetersToPixels(-20037508.342789244, 20037508.342789244, 3, out x, out y);
            Assert.Equal(0, x);
            Assert.Equal(0, y);
            Microsoft.MapPoint.TileSystem.MetersToPixels(10018754.171394622, -10018754.171394622, 2, out x, out y);
            Assert.Equal(768, x);
            Assert.Equal(768, y);
        }

        private static ApplicationPreferences Preferences(Table table, ServerType serverType)
        {
            return new ApplicationPreferences
            {
                TableName = table.Name,
                Language = Language.CSharp,
                FieldNamingConvention = FieldNamingConvention.PascalCase,
                FieldGenerationConvention = FieldGenerationConvention.Field,
                EnableInflections = true,
                UseLazy = true,
                FieldPrefixRemovalList = new List<string>(),
                ValidatorStyle = ValidationStyle.None,
                ServerType = serverType
            };
        }

        private static Table ImportedTable(string name)
        {
            return new Table
            {
                Name = name,
                PrimaryKey = new PrimaryKey { Columns = new List<Column> { new Column { Name = "OBJECTID", DataType = "Int", IsIdentity = true } } },
                Columns = new List<Column>
                {
                    new Column { Name = "NAME", DataType = "NVarChar", IsNullable = true },
                    new Column { Name = "BUILT", DataType = "DateTime", IsNullable = true },
                    new Column { Name = "Shape", DataType = "geometry", IsNullable = true }
                }
            };
        }

        // like the project's CustomSqlMappingGenerator: an identity id, the generator element made without a namespace
        private sealed class IdentityMappingGenerator : MappingGenerator
        {
            public IdentityMappingGenerator(ApplicationPreferences preferences, Table table) : base(preferences, table)
            {
            }

            protected override void AddIdGenerator(System.Xml.XmlDocument xmldoc, System.Xml.XmlElement idElement)
            {
                var generator = xmldoc.CreateElement("generator");
                generator.SetAttribute("class", "identity");
                idElement.AppendChild(generator);
            }
        }

        [Fact]
        public void NmgFormatterGivesPascalCaseAndSingularNames()
        {
            var formatter = TextFormatterFactory.GetTextFormatter(Preferences(new Table(), ServerType.PostgreSQL));
            Assert.Equal("RoadSegments", formatter.FormatText("ROAD_SEGMENTS"));
            Assert.Equal("RoadSegment", formatter.FormatSingular("road_segments"));
            Assert.Equal("City", formatter.FormatSingular("Cities"));
        }

        [Fact]
        public void NmgMappingGeneratorWritesDynamicMapMappingThatNHibernateLoads()
        {
            var table = ImportedTable("Roads");
            var generator = new IdentityMappingGenerator(Preferences(table, ServerType.PostgreSQL), table);
            var xml = generator.Generate(false);

            var mapping = XDocument.Parse(xml);
            XNamespace hbm = "urn:nhibernate-mapping-2.2";
            var classElement = mapping.Root.Element(hbm + "class");
            Assert.Equal("Road", classElement.Attribute("entity-name").Value);
            Assert.Equal("`Roads`", classElement.Attribute("table").Value);
            var nodes = classElement.Elements().ToList();
            Assert.Equal(new[] { "OBJECTID", "NAME", "BUILT", "Shape" }, nodes.Select(n => n.Attribute("name").Value).ToArray());
            Assert.Equal("identity", nodes[0].Element(hbm + "generator").Attribute("class").Value);
            Assert.Equal("varchar", nodes[1].Element(hbm + "column").Attribute("sql-type").Value);
            Assert.Equal("false", nodes[1].Element(hbm + "column").Attribute("not-null").Value);
            Assert.Equal("NHibernate.Spatial.Type.PostGisGeometryType, NHibernate.Spatial.PostGis", nodes[3].Attribute("type").Value);
            Assert.Equal("geometry", nodes[3].Element(hbm + "column").Attribute("sql-type").Value);

            var cfg = new NHibernate.Cfg.Configuration();
            cfg.SetProperty(NHibernate.Cfg.Environment.Dialect, "NHibernate.Spatial.Dialect.PostGis20Dialect, NHibernate.Spatial.PostGis");
            cfg.AddXmlString(xml);
            cfg.BuildMappings();
            Assert.NotNull(cfg.GetClassMapping("Road"));
        }

        private static string TestDatabase =>
            Environment.GetEnvironmentVariable("CYDETIA_TEST_PG") ?? "Host=127.0.0.1;Port=5432;Username=cydetia;Password=cydetia;Database=cydetia";

        [Fact]
        public void NmgReaderReadsPostgresTablesAndTheMappingRoundTripsRows()
        {
            var tableName = "nmg_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            NpgsqlConnection.GlobalTypeMapper.UseNetTopologySuite();
            var table = ImportedTable(tableName);
            var generator = new IdentityMappingGenerator(Preferences(table, ServerType.PostgreSQL), table);
            var cfg = new NHibernate.Cfg.Configuration();
            cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionDriver, "NHibernate.Driver.NpgsqlDriver");
            cfg.SetProperty(NHibernate.Cfg.Environment.Dialect, "NHibernate.Spatial.Dialect.PostGis20Dialect, NHibernate.Spatial.PostGis");
            cfg.SetProperty(NHibernate.Cfg.Environment.ConnectionString, TestDatabase);
            cfg.SetProperty("hbm2ddl.auto", "update");
            cfg.AddXmlString(generator.Generate(false));
            try
            {
                using (var factory = cfg.BuildSessionFactory())
                {
                    using (var session = factory.OpenSession())
                    using (var tx = session.BeginTransaction())
                    {
                        session.Save(generator.ClassName, new Hashtable
                        {
                            ["NAME"] = "Main St",
                            ["BUILT"] = new DateTime(2020, 1, 2, 3, 4, 5),
                            ["Shape"] = new NetTopologySuite.Geometries.Point(151.25, -33.5) { SRID = 4326 }
                        });
                        tx.Commit();
                    }
                    using (var session = factory.OpenSession())
                    {
                        var row = (IDictionary)session.CreateCriteria(generator.ClassName).List().Cast<object>().Single();
                        Assert.Equal("Main St", row["NAME"]);
                        Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), row["BUILT"]);
                        Assert.Equal(151.25, ((NetTopologySuite.Geometries.Point)row["Shape"]).X);
                    }
                }

                var reader = new SqlServerMetadataReader(TestDatabase);
                var found = reader.GetTables("dbo").Single(t => t.Name == tableName);
                Assert.Equal("public", found.TableSchemaName);
                var columns = reader.GetTableDetails(found, "dbo");
                Assert.Equal(new[] { "objectid", "name", "built", "shape" }, columns.Select(c => c.Name).ToArray());
                Assert.Equal(new[] { "int", "nvarchar", "datetime", "geometry" }, columns.Select(c => c.DataType).ToArray());
                Assert.True(columns[0].IsIdentity);
                Assert.Equal("objectid", found.PrimaryKey.Columns.Single().Name);
                Assert.True(columns[1].IsNullable);
            }
            finally
            {
                using (var connection = new NpgsqlConnection(TestDatabase))
                {
                    connection.Open();
                    using (var command = new NpgsqlCommand("drop table if exists \"" + tableName + "\"", connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
