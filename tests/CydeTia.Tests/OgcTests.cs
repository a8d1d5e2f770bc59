/*
 * Tests of the OGC endpoints. WMS is exercised over HTTP by parsing capabilities and exception
 * reports, reading popup text and sampling pixel colours of rendered PNGs at known coordinates.
 * For WFS and WMTS, the HTTP refusal is checked first. Then the controllers are built directly and
 * driven through Call, which gives each one a request and a configuration and returns the status,
 * the text body and the raw bytes. Those direct calls must run inside a SiteInProcess, which
 * points this process's HttpContext, configuration system and NHibernate session factory at the
 * site's catalog and alters the service's loaded config, and which undoes part of that on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Xml.Linq;
using CydeTia.Controllers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using Hosting;
using Newtonsoft.Json.Linq;
using DataSessions;
using Xunit;

namespace CydeTia.Tests
{
    // WMS, WFS, WMTS. WMS over HTTP on the fixture service. WFS needs a FeatureServer service and WMTS a cached
    // map service, which this Basic install refuses to publish: both are tried over HTTP up to that refusal, and their
    // controllers are run in this process on the published service given those kinds in memory (past the gate).
    [Collection(InProcessCollection.Name)]
    public class OgcTests
    {
        /// <summary>
        /// XML namespaces for picking elements out of responses; Feature is the namespace that WFS
        /// feature elements come back in, and it leads the GetFeature schemaLocation.
        /// </summary>
        private static readonly XNamespace Wms = "http://www.opengis.net/wms", Ogc = "http://www.opengis.net/ogc",
            Ows = "http://www.opengis.net/ows", Ows11 = "http://www.opengis.net/ows/1.1", WmtsNs = "http://www.opengis.net/wmts/1.0",
            Wfs = "http://www.opengis.net/wfs", Xs = "http://www.w3.org/2001/XMLSchema", Gml = "http://www.opengis.net/gml",
            Feature = "http://tempuri.org/mapcontext";

        /// <summary>
        /// The WMS tests read their service data from the drawn sample set rather than the plain
        /// fixture one.
        /// </summary>
        private static SampleData Samples => MapSamples.Drawn;

        /// <summary>
        /// An absolute URL with the version fixed at 1.3.0, so each test only appends REQUEST and
        /// its own parameters.
        /// </summary>
        private static string WmsUrl => Site.Url + "/cydetia/rest/services/Samples/Cities/WMSServer?SERVICE=WMS&VERSION=1.3.0";

        [Fact]
        public void WmsCapabilitiesListThePublishedLayers()
        {
            var samples = Samples;
            using (var client = Site.Client())
            {
                var caps = XDocument.Parse(client.GetStringAsync(WmsUrl + "&REQUEST=GetCapabilities").Result);
                // Names are collected from every Layer element at any depth, so neither nesting
                // nor order matters.
                var names = caps.Descendants(Wms + "Layer").Elements(Wms + "Name").Select(n => n.Value).ToList();
                Assert.Contains(SampleData.CitiesTable, names);
                Assert.Contains(SampleData.RegionsTable, names);
            }
        }

        [Fact]
        public void WmsGetMapDrawsTheLayersInTheirRendererColoursWhereTheirFeaturesAre()
        {
            var samples = Samples;
            // CRS:84 puts longitude first, so the box runs from -10 to 20 east and 30 to 60 north;
            // 600 by 300 pixels gives 20 pixels per degree across and 10 per degree down.
            string url = WmsUrl + "&REQUEST=GetMap&LAYERS=sample_regions,sample_cities&STYLES=&CRS=CRS:84&BBOX=-10,30,20,60&WIDTH=600&HEIGHT=300&FORMAT=image/png&TRANSPARENT=TRUE";
            // The PNG is read back with the same box, so the points below can be given as
            // longitude and latitude.
            var map = new MapImage(MapSamples.Png(url), -10, 30, 20, 60, mercator: false);
            Assert.Equal(600, map.Image.Width);
            // 2.3522, 48.8566 is Paris; its pixel must have the city colour, because WMS draws the
            // listed layers in order and sample_cities comes last, on top of the regions.
            Assert.Equal(MapSamples.CityColor, map.At(2.3522, 48.8566).ToArgb());
            Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), map.At(7.5, 53.5).ToArgb());
            // -8, 58 lies outside every feature, so with TRANSPARENT=TRUE its alpha is 0.
            Assert.Equal(0, map.At(-8, 58).A);
        }

        [Fact]
        public void WmsGetFeatureInfoAtAFeatureGivesItsPopup()
        {
            // The property is read and its value dropped, so only the getter's work is wanted
            // here.
            _ = Samples;
            // other tests set other popups on this layer: the one this test reads is set here
            Fixtures.Post(Fixtures.Samples.Admin, "Admin/UpdatePopupContent", ("Id", Fixtures.Samples.RegionsLayerId.ToString()), ("PopupType", "0"), ("PopupContent", "Region {name}"));
            // 300 by 300 pixels over a 30-by-30-degree box gives 10 pixels per degree, with J
            // counted down from the top: I=175, J=65 is -10+17.5 = 7.5 east and 60-6.5 = 53.5
            // north.
            string url = WmsUrl + "&REQUEST=GetFeatureInfo&LAYERS=sample_regions&QUERY_LAYERS=sample_regions&STYLES=&CRS=CRS:84&BBOX=-10,30,20,60"
                + "&WIDTH=300&HEIGHT=300&FORMAT=image/png&INFO_FORMAT=text/plain";
            using (var client = Site.Client())
            {
                Assert.Equal("Region North", client.GetStringAsync(url + "&I=175&J=65").Result);   // 7.5, 53.5
                Assert.Equal("Region South", client.GetStringAsync(url + "&I=100&J=180").Result);  // 0, 42
                // A point with no feature gives an empty body, not an error.
                Assert.Equal("", client.GetStringAsync(url + "&I=20&J=20").Result);               // -8, 58: nothing there
            }
        }

        /// <summary>
        /// The three cases are a box with its corners swapped, a CRS other than CRS:84, and a layer
        /// the service lacks; each must give its own exception code.
        /// </summary>
        [Theory]
        [InlineData("&BBOX=20,60,-10,30&CRS=CRS:84&LAYERS=sample_regions", "InvalidFormat")]
        [InlineData("&BBOX=-10,30,20,60&CRS=EPSG:3857&LAYERS=sample_regions", "InvalidCRS")]
        [InlineData("&BBOX=-10,30,20,60&CRS=CRS:84&LAYERS=nowhere", "LayerNotDefined")]
        public void WmsBadGetMapGetsTheOgcExceptionReport(string parameters, string code)
        {
            _ = Samples;
            using (var client = Site.Client())
            {
                // GetStringAsync throws on a non-success status, so this also requires the
                // exception report to arrive with a success status.
                var report = XDocument.Parse(client.GetStringAsync(WmsUrl + "&REQUEST=GetMap&STYLES=&WIDTH=100&HEIGHT=100&FORMAT=image/png" + parameters).Result);
                Assert.Equal(Ogc + "ServiceExceptionReport", report.Root.Name);
                Assert.Equal(code, (string)report.Root.Element(Ogc + "ServiceException").Attribute("code"));
            }
        }

        [Fact]
        public void BasicRefusesCachedMapServicesSoWmtsIsNotServed()
        {
            var samples = Fixtures.Samples;
            // Publishing a cached MapServer with WMS enabled must come back with an error instead
            // of a new service.
            var refused = Fixtures.Post(samples.Admin, "Admin/PostService", ("Name", "CachedCities"), ("FolderId", samples.FolderId.ToString()),
                ("ConnectionId", (string)samples.DefaultConnection["Id"]), ("ServiceType", "MapServer"), ("IsCached", "true"), ("IsWMSEnabled", "true"));
            Assert.Contains("Tile Caches are not available", (string)refused["Error"]);

            using (var client = Site.Client())
            {
                // The fixture service is not cached, so its WMTS endpoint answers with the
                // unsupported message.
                var response = client.GetAsync("cydetia/rest/services/Samples/Cities/WMTSServer?SERVICE=WMTS&REQUEST=GetCapabilities").Result;
                Assert.Contains("The service does not support WMTS.", response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void WmtsPastTheGateGivesCapabilitiesAndTilesInKvpAndRestForms()
        {
            var samples = MapSamples.Drawn;
            // The URL is given both to SiteInProcess and to each request, and the capabilities
            // build their tile templates from it.
            string url = samples.ServiceUrl.Replace("/MapServer", "/WMTSServer");
            // The service is marked cached and WMS-enabled only in memory, which lets the
            // controller past the checks that refuse it over HTTP.
            using (new SiteInProcess(url, s => s.IsCached = s.IsWMSEnabled = true))
            {
                var caps = XDocument.Parse(Call(new WMTSController(), url, c => c.WMTSAsync("Samples", "Cities", new WMTSParameters { Service = "WMTS", Request = "GetCapabilities" }).Result).Item2);
                var layers = caps.Descendants(WmtsNs + "Layer").ToList();
                // Both layers are listed, and each has a REST tile template under url/tile/1.0.0/.
                Assert.Equal(new[] { SampleData.CitiesTable, SampleData.RegionsTable }, layers.Select(l => l.Element(Ows11 + "Identifier").Value).OrderBy(n => n));
                Assert.All(layers, l => Assert.StartsWith(url + "/tile/1.0.0/", (string)l.Element(WmtsNs + "ResourceURL").Attribute("template")));

                // Level 4 of GoogleMapsCompatible has 16 columns of 22.5 degrees each, so column 8
                // spans 0 to 22.5 east; the latitudes of rows 6 and 5 at level 4 are given to
                // MapImage as the tile's south and north edges.
                var kvp = new WMTSParameters { Service = "WMTS", Request = "GetTile", Layer = SampleData.RegionsTable, Style = "default", Format = "image/png",
                    TileMatrixSet = "GoogleMapsCompatible", Tilematrix = "4", Tilerow = 5, Tilecol = 8 };
                byte[] tile = Call(new WMTSController(), url, c => c.WMTSAsync("Samples", "Cities", kvp).Result).Item3;
                var image = new MapImage(tile, 0, MapImage.Latitude(6, 4), 22.5, MapImage.Latitude(5, 4), mercator: true);
                Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), image.At(7.5, 53.5).ToArgb());
                Assert.Equal(MapSamples.FillColor(samples.RegionsUrl), image.At(13.405, 52.52).ToArgb());   // the layer alone: no Berlin

                // The REST form, asked for the same layer, level, row and column, must give the
                // same bytes as the KVP form.
                byte[] rest = Call(new WMTSController(), url, c => c.TileAsync("Samples", "Cities", SampleData.RegionsTable, 4, 5, 8).Result).Item3;
                Assert.Equal(tile, rest);

                // The same request without TileMatrixSet must give 400 with an OWS exception whose
                // locator names the missing parameter.
                kvp.TileMatrixSet = null;
                var missing = Call(new WMTSController(), url, c => c.WMTSAsync("Samples", "Cities", kvp).Result);
                Assert.Equal(HttpStatusCode.BadRequest, missing.Item1);
                var exception = XDocument.Parse(missing.Item2).Root.Element(Ows11 + "Exception");
                Assert.Equal("MissingParameterValue", (string)exception.Attribute("exceptionCode"));
                Assert.Equal("TileMatrixSet", (string)exception.Attribute("locator"));
            }
        }

        [Fact]
        public void BasicRefusesFeatureServicesSoWfsIsNotServed()
        {
            var samples = Fixtures.Samples;
            // A FeatureServer cannot be published on this install.
            var refused = Fixtures.Post(samples.Admin, "Admin/PostService", ("Name", "CitiesFeatures"), ("FolderId", samples.FolderId.ToString()),
                ("ConnectionId", (string)samples.DefaultConnection["Id"]), ("ServiceType", "FeatureServer"));
            Assert.Contains("Feature Services are not available", (string)refused["Error"]);

            using (var client = Site.Client())
            {
                var response = client.GetAsync("cydetia/rest/services/Samples/Cities/WFSServer?SERVICE=WFS&REQUEST=GetCapabilities").Result;
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);   // no FeatureServer of that name
            }
        }

        [Fact]
        public void WfsPastTheGateDescribesAndGetsTheLayersFeatures()
        {
            var samples = Fixtures.Samples;
            string url = samples.ServiceUrl.Replace("/MapServer", "/WFSServer");
            // The service's type is switched to FeatureServer in memory so that the WFS controller
            // will serve it.
            using (new SiteInProcess(url, s => s.ServiceType = ServiceType.FeatureServer))
            {
                var caps = XDocument.Parse(Call(new WFSController(), url, c => c.WFS("Samples", "Cities", new WFSParameters { Service = "WFS", Request = "GetCapabilities" })).Item2);
                // the KVP requests take the type names as the capabilities list them
                var typeNames = caps.Descendants(Wfs + "FeatureType").Select(f => f.Element(Wfs + "Name").Value).OrderBy(n => n).ToList();
                // Type names carry the cydetia prefix; once sorted, index 0 is the cities and
                // index 1 the regions.
                Assert.Equal(new[] { "cydetia:" + SampleData.CitiesTable, "cydetia:" + SampleData.RegionsTable }, typeNames);
                Assert.All(caps.Descendants(Wfs + "DefaultSRS"), srs => Assert.Equal("urn:x-ogc:def:crs:EPSG:3857", srs.Value));

                var schema = XDocument.Parse(Call(new WFSController(), url, c => c.WFS("Samples", "Cities", new WFSParameters { Service = "WFS", Request = "DescribeFeatureType", TypeName = typeNames[1] })).Item2);
                var elements = schema.Descendants(Xs + "sequence").Elements(Xs + "element").ToList();
                // The regions type lists its two attributes first, as restrictions of a string
                // base type, then its geometry last as SfGeometry with a surface property type.
                Assert.Equal(new[] { "name", "population", "SfGeometry" }, elements.Select(e => (string)e.Attribute("name")));
                Assert.EndsWith(":SurfacePropertyType", (string)elements.Last().Attribute("type"));
                Assert.All(elements.Take(2), e => Assert.EndsWith(":string", (string)e.Descendants(Xs + "restriction").Single().Attribute("base")));

                var all = XDocument.Parse(Call(new WFSController(), url, c => c.WFS("Samples", "Cities", new WFSParameters { Service = "WFS", Request = "GetFeature", TypeName = typeNames[0] })).Item2);
                // The numberOfFeatures attribute and the count of featureMember children must both
                // be 3.
                Assert.Equal("3", (string)all.Root.Attribute("numberOfFeatures"));
                // schemaLocation pairs the feature namespace with this endpoint's
                // DescribeFeatureType URL.
                Assert.Equal(Feature.NamespaceName + " " + url + "?service=WFS&request=describefeaturetype", (string)all.Root.Attribute(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "schemaLocation"));
                Assert.Equal(3, all.Root.Elements().Count(e => e.Name.LocalName == "featureMember"));
                // each member a feature of the described type, its geometry in GML as stored (Web Mercator)
                var paris = all.Descendants(Feature + SampleData.CitiesTable).Single(f => (string)f.Element(Feature + "name") == "Paris");
                Assert.Equal(new[] { "name", "population", "SfGeometry" }, paris.Elements().Select(e => e.Name.LocalName));
                Assert.Equal("2148000", (string)paris.Element(Feature + "population"));
                var point = paris.Element(Feature + "SfGeometry").Element(Gml + "Point");
                // Paris's Web Mercator coordinates are checked within a small range to allow for
                // rounding.
                Assert.InRange((double)point.Descendants(Gml + "X").Single(), 261845, 261847);
                Assert.InRange((double)point.Descendants(Gml + "Y").Single(), 6250563, 6250566);

                // Sends body as the POST content to a new controller and returns the response
                // text.
                string Post(string body) => Call(new WFSController(), url, c => c.WFSPostAsync("Samples", "Cities").Result, body).Item2;
                // maxFeatures='2' caps the three cities at two; the typeName here has no prefix.
                var two = XDocument.Parse(Post("<wfs:GetFeature xmlns:wfs='http://www.opengis.net/wfs' service='WFS' version='1.1.0' maxFeatures='2'><wfs:Query typeName='sample_cities'/></wfs:GetFeature>"));
                Assert.Equal("2", (string)two.Root.Attribute("numberOfFeatures"));
                // A PropertyName inside the Query cuts each feature down to that one property.
                var names = XDocument.Parse(Post("<wfs:GetFeature xmlns:wfs='http://www.opengis.net/wfs' service='WFS' version='1.1.0'><wfs:Query typeName='sample_cities'><wfs:PropertyName>name</wfs:PropertyName></wfs:Query></wfs:GetFeature>"));
                Assert.All(names.Descendants(Feature + SampleData.CitiesTable), f => Assert.Equal(new[] { "name" }, f.Elements().Select(e => e.Name.LocalName)));
                // resultType='hits' gives the count of the two regions without any members, and
                // the KVP form below must behave the same way.
                var hits = XDocument.Parse(Post("<wfs:GetFeature xmlns:wfs='http://www.opengis.net/wfs' service='WFS' version='1.1.0' resultType='hits'><wfs:Query typeName='sample_regions'/></wfs:GetFeature>"));
                Assert.Equal("2", (string)hits.Root.Attribute("numberOfFeatures"));
                Assert.DoesNotContain(hits.Root.Elements(), e => e.Name.LocalName == "featureMember");
                var kvpHits = XDocument.Parse(Call(new WFSController(), url, c => c.WFS("Samples", "Cities", new WFSParameters { Service = "WFS", Request = "GetFeature", TypeName = "cydetia:sample_regions", ResultType = "hits" })).Item2);
                Assert.Equal("2", (string)kvpHits.Root.Attribute("numberOfFeatures"));
                Assert.DoesNotContain(kvpHits.Root.Elements(), e => e.Name.LocalName == "featureMember");
            }
        }

        [Theory]
        [InlineData(null, null, "MissingParameterValue")]
        [InlineData("GetFeature", "cydetia:nowhere", "LayerNotDefined")]
        public void WfsBadRequestGetsTheExceptionReport(string request, string typeName, string code)
        {
            var samples = Fixtures.Samples;
            string url = samples.ServiceUrl.Replace("/MapServer", "/WFSServer");
            using (new SiteInProcess(url, s => s.ServiceType = ServiceType.FeatureServer))
            {
                // A null Request gives MissingParameterValue and an unknown type gives
                // LayerNotDefined, both as an OWS ExceptionReport.
                var report = XDocument.Parse(Call(new WFSController(), url, c => c.WFS("Samples", "Cities", new WFSParameters { Service = "WFS", Request = request, TypeName = typeName })).Item2);
                Assert.Equal(Ows + "ExceptionReport", report.Root.Name);
                Assert.Equal(code, (string)report.Root.Element(Ows + "Exception").Attribute("exceptionCode"));
            }
        }

        // GetFeature's filters (POST), on the cities Paris (2148000), Berlin (3645000), Madrid (3223000).
        [Theory]
        [InlineData("<PropertyIsEqualTo><PropertyName>name</PropertyName><Literal>Paris</Literal></PropertyIsEqualTo>", "Paris")]
        [InlineData("<PropertyIsNotEqualTo matchCase='false'><PropertyName>cydetia:name</PropertyName><Literal>paris</Literal></PropertyIsNotEqualTo>", "Berlin,Madrid")]
        [InlineData("<PropertyIsGreaterThan><PropertyName>population</PropertyName><Literal>3000000</Literal></PropertyIsGreaterThan>", "Berlin,Madrid")]
        [InlineData("<PropertyIsLike wildCard='*' singleChar='?' escapeChar='!'><PropertyName>name</PropertyName><Literal>?a*</Literal></PropertyIsLike>", "Madrid,Paris")]
        [InlineData("<PropertyIsNull><PropertyName>name</PropertyName></PropertyIsNull>", "")]
        [InlineData("<PropertyIsBetween><PropertyName>population</PropertyName><LowerBoundary><Literal>2000000</Literal></LowerBoundary><UpperBoundary><Literal>3300000</Literal></UpperBoundary></PropertyIsBetween>", "Madrid,Paris")]
        [InlineData("<And><PropertyIsGreaterThan><PropertyName>population</PropertyName><Literal>2500000</Literal></PropertyIsGreaterThan><Not><PropertyIsEqualTo><PropertyName>name</PropertyName><Literal>Berlin</Literal></PropertyIsEqualTo></Not></And>", "Madrid")]
        [InlineData("<Or><PropertyIsEqualTo><PropertyName>name</PropertyName><Literal>Paris</Literal></PropertyIsEqualTo><PropertyIsEqualTo><PropertyName>name</PropertyName><Literal>Berlin</Literal></PropertyIsEqualTo></Or>", "Berlin,Paris")]
        [InlineData("<BBOX><PropertyName>SfGeometry</PropertyName><gml:Envelope srsName='EPSG:4326'><gml:lowerCorner>0 45</gml:lowerCorner><gml:upperCorner>20 55</gml:upperCorner></gml:Envelope></BBOX>", "Berlin,Paris")]
        [InlineData("<Intersects><PropertyName>SfGeometry</PropertyName><gml:Polygon srsName='EPSG:4326'><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>-5,38 0,38 0,42 -5,42 -5,38</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon></Intersects>", "Madrid")]
        [InlineData("<DWithin><PropertyName>SfGeometry</PropertyName><gml:Point srsName='EPSG:4326'><gml:coordinates>2.5,48.9</gml:coordinates></gml:Point><Distance units='m'>50000</Distance></DWithin>", "Paris")]
        public void WfsGetFeatureReturnsTheFeaturesEachFilterSelects(string filter, string expected)
        {
            // In the LIKE case ? stands for one character and * for any run, so ?a* matches Madrid
            // and Paris, whose second letter is a. The BETWEEN bounds of 2000000 and 3300000 take
            // Paris (2148000) and Madrid (3223000) but not Berlin (3645000).
            var samples = Fixtures.Samples;
            string url = samples.ServiceUrl.Replace("/MapServer", "/WFSServer");
            using (new SiteInProcess(url, s => s.ServiceType = ServiceType.FeatureServer))
            {
                // The names are sorted and joined, so an empty expected string means no feature
                // matched.
                var features = XDocument.Parse(Call(new WFSController(), url, c => c.WFSPostAsync("Samples", "Cities").Result, GetFeature(filter)).Item2);
                Assert.Equal(expected, string.Join(",", features.Descendants(Feature + "name").Select(n => n.Value).OrderBy(n => n)));
            }
        }

        [Theory]
        [InlineData("<PropertyIsEqualTo><PropertyName>mayor</PropertyName><Literal>x</Literal></PropertyIsEqualTo>", "no property 'mayor'")]
        [InlineData("<PropertyIsLessThan><PropertyName>population</PropertyName><Literal>many</Literal></PropertyIsLessThan>", "'many' is not a value of population")]
        [InlineData("<Within><PropertyName>SfGeometry</PropertyName><gml:Polygon><gml:exterior/></gml:Polygon></Within>", "geometry can not be read")]
        public void WfsFilterItCanNotReadGetsTheExceptionReport(string filter, string message)
        {
            var samples = Fixtures.Samples;
            string url = samples.ServiceUrl.Replace("/MapServer", "/WFSServer");
            using (new SiteInProcess(url, s => s.ServiceType = ServiceType.FeatureServer))
            {
                // The filters name an unknown property, compare a number to a non-numeric literal,
                // or give an empty polygon; each must give InvalidParameterValue with a message
                // that says which.
                var report = XDocument.Parse(Call(new WFSController(), url, c => c.WFSPostAsync("Samples", "Cities").Result, GetFeature(filter)).Item2);
                Assert.Equal("InvalidParameterValue", (string)report.Root.Element(Ows + "Exception").Attribute("exceptionCode"));
                Assert.Contains(message, report.Root.Element(Ows + "Exception").Value);
            }
        }

        /// <summary>
        /// The default namespace is the OGC one, so the filter's unprefixed elements are read as
        /// OGC filter elements, and the gml prefix is declared for the geometries.
        /// </summary>
        private static string GetFeature(string filter) =>
            "<wfs:GetFeature xmlns:wfs='http://www.opengis.net/wfs' xmlns:gml='http://www.opengis.net/gml' xmlns='http://www.opengis.net/ogc' service='WFS' version='1.1.0'>"
            + "<wfs:Query typeName='sample_cities'><Filter>" + filter + "</Filter></wfs:Query></wfs:GetFeature>";

        /// <summary>
        /// Gives the controller a fresh configuration and a request to url: a GET, or a POST
        /// carrying body when one is given. It then runs action and reads the whole response,
        /// returning the status, the body decoded as UTF-8, and the raw bytes for comparing images.
        /// </summary>
        private static Tuple<HttpStatusCode, string, byte[]> Call<T>(T controller, string url, Func<T, HttpResponseMessage> action, string body = null) where T : ApiController
        {
            // A controller built with new, outside the Web API pipeline, has no Request or
            // Configuration, and responses made from the request need both.
            controller.Configuration = new HttpConfiguration();
            controller.Request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (body != null)
                controller.Request.Content = new StringContent(body);
            var response = action(controller);
            byte[] content = response.Content.ReadAsByteArrayAsync().Result;
            return Tuple.Create(response.StatusCode, System.Text.Encoding.UTF8.GetString(content), content);
        }

        // The site's classes in this process, as a request to url would run them in a site folder copied from web/
        // (Web.config, catalog mappings, capabilities templates; tiles are cached there): the host config loaded from the
        // running site's catalog (the default connection's database), the published service changed in memory by
        // behindTheGate.
        private sealed class SiteInProcess : IDisposable
        {
            /// <summary>
            /// Static initializers run once, on first use of the class, and in textual order, so
            /// web/ is found before it is copied.
            /// </summary>
            private static readonly string Web = FindWeb(), Site = CopyOf(Web);

            public SiteInProcess(string url, Action<CydeTia.Configs.ServiceConfig> behindTheGate)
            {
                var samples = Fixtures.Samples;
                // These AppDomain keys give System.Web its application's physical root (the copied
                // site) and its virtual root (/).
                AppDomain.CurrentDomain.SetData(".appPath", Site + Path.DirectorySeparatorChar);
                AppDomain.CurrentDomain.SetData(".appVPath", "/");
                // The context's request carries url's query string, so code that reads request
                // parameters sees the test's query.
                HttpContext.Current = new HttpContext(new Request(Site, "/", new Uri(url).Query.TrimStart('?')));
                // Mono's System.Web, once started, reads the process's configuration from web.config files: the tests
                // keep their own (App.config)
                var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
                // The swap happens only when the web configuration system is installed, and it
                // builds ClientConfigurationSystem through reflection because that type is not
                // public.
                if (configSystem.GetValue(null).GetType().Name == "HttpConfigurationSystem")
                    configSystem.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));

                // The service's stored config, read through the admin API, supplies the database
                // connection for the session factory.
                var service = Fixtures.Get(samples.Admin, "Admin/GetServiceSetting?serviceId=" + samples.ServiceId)["ServiceConfig"];
                var connection = service["Connection"].ToObject<Connection>();
                SpatialTypeMapping.EnsureRegistered();
                // Configure() reads the NHibernate settings from the process's configuration; the
                // connection string is then replaced and tagged with an application name.
                var cfg = new NHibernate.Cfg.Configuration().Configure();
                cfg.SetProperty("connection.connection_string", SessionProvider.BuildConnectionString(connection) + ";Application Name=ogc-tests");
                // Every .hbm.xml mapping in that folder of the site copy is added before the
                // factory is built.
                foreach (string mapping in Directory.GetFiles(Path.Combine(Site, "XHjcC96vpPGLkbwX3Nx.4.0.0.0"), "*.hbm.xml"))
                    cfg.AddXmlFile(mapping);
                // The host config is reset before the new factory is set, and only then loaded;
                // Single fails if the fixture service's id is absent or appears twice.
                HostConfigLoader.ResetHostConfig();
                HostConfigLoader.SetSessionFactory(cfg.BuildSessionFactory());
                behindTheGate(HostConfigLoader.LoadHostConfig().ServiceConfigs.Single(s => s.Id == samples.ServiceId));
            }

            public void Dispose()
            {
                // Undoes the constructor's setup in reverse order (session, host config, request
                // context); the configuration-system swap and the AppDomain data are left in
                // place.
                SessionHelper.CloseSession();
                HostConfigLoader.ResetHostConfig();
                HttpContext.Current = null;
            }

            // the site folder of this process: a copy of web/ (Web.config, mappings, templates), where its tiles are cached
            private static string CopyOf(string web)
            {
                // The folder name includes the process id, so separate test processes get separate
                // folders; it is deleted when the AppDomain unloads.
                string site = Path.Combine(Path.GetTempPath(), "cydetia-ogc-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
                AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(site, true);
                foreach (string file in Directory.GetFiles(web, "*", SearchOption.AllDirectories))
                {
                    // Each file keeps its path relative to web/, so the copy has the same layout,
                    // and existing files are overwritten.
                    string copy = Path.Combine(site, file.Substring(web.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy, true);
                }
                return site;
            }

            private static string FindWeb()
            {
                // Walks up from the test binaries' folder to the first ancestor that contains
                // web/Web.config, and throws if none does.
                for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "web", "Web.config")))
                        return Path.Combine(dir.FullName, "web");
                throw new DirectoryNotFoundException("web/ not found above " + AppDomain.CurrentDomain.BaseDirectory);
            }

            // a request of the application at / whose files are web/
            private sealed class Request : SimpleWorkerRequest
            {
                /// <summary>
                /// MapPath resolves virtual paths against the copied folder, and the application
                /// root and request path are fixed, so the site's code finds its files under the
                /// copy.
                /// </summary>
                private readonly string web, path;
                /// <summary>
                /// The base class gets the page path without its leading slash and a writer that
                /// discards output.
                /// </summary>
                public Request(string web, string path, string query) : base(path.TrimStart('/'), query, TextWriter.Null) { this.web = web; this.path = path; }
                public override string MapPath(string virtualPath) => Path.Combine(web, virtualPath.TrimStart('/'));
                public override string GetAppPath() => "/";
                public override string GetAppPathTranslated() => web;
                public override string GetFilePath() => path;
                public override string GetUriPath() => path;
                public override string GetFilePathTranslated() => MapPath(path);
            }
        }
    }
}
