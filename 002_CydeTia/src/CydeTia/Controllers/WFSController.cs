/*
 * Answers WFS requests for one configured service over HTTP GET and POST. The POST handler reads
 * the raw body as text to pick the operation by substring, rewinds the stream, and deserializes
 * the XML into a DescribeFeatureType or GetFeatureType request. The GET handler dispatches on the
 * lower-cased Request parameter instead. Both handlers look up the service config and return 401
 * when AuthNeeded reports it, then pass the work to the shared FeatureResponseBuilder for schemas,
 * capabilities or feature collections. Results are wrapped as XML content, and errors become
 * serialized exception reports.
 */
using App.Errors;
using CydeTia.Configs;
using CydeTia.Models;
using CydeTia.MyWFS;
using FeatureData;
using GeospatialServices.Ogc.Wfs;
using Localization;
using ServiceLayerManagement;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CydeTia.Controllers
{
    public class WFSController : ApiController
    {
        /// <summary>
        /// Created once per controller instance and used by every handler for schemas, capabilities
        /// and feature collections.
        /// </summary>
        private FeatureResponseBuilder serviceDataAccess;

        public WFSController()
        {
            serviceDataAccess = new FeatureResponseBuilder();
        }

        [HttpPost]
        [Route("cydetia/rest/services/{folder}/{serviceName}/WFSServer")]
        public async Task<HttpResponseMessage> WFSPostAsync(string folder, string serviceName)
        {
            using (Stream stream = await Request.Content.ReadAsStreamAsync())
            {
                // Rewinds to the start so the text read below covers the whole body even if the
                // stream was read before.
                stream.Position = 0L;
                using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                {
                    string body = reader.ReadToEnd();
                    // After ReadToEnd the stream sits at its end, so it is rewound and the
                    // reader's buffer dropped, letting the second reader and the XML deserializer
                    // see the full body again.
                    stream.Position = 0L;
                    reader.DiscardBufferedData();
                    StreamReader xmlReader = new StreamReader(stream, Encoding.UTF8);
                    // With Prohibit, a document that contains a DTD is rejected, and a null
                    // resolver means no external resources are loaded during deserialization.
                    XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    // The config is resolved before the auth check, because AuthNeeded decides
                    // from that config.
                    ServiceConfig serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, StringResources.GetString2(12554));
                    if (ServiceLayerHelpers.AuthNeeded(serviceConfig))
                    {
                        HttpResponseMessage unauthorized = Request.CreateResponse(HttpStatusCode.Unauthorized);
                        unauthorized.Headers.Add(StringResources.GetString2(40714), StringResources.GetString2(40750));
                        return unauthorized;
                    }

                    // The operation is chosen by a plain substring test on the raw body. This test
                    // runs first, so a body matching both markers is handled as
                    // DescribeFeatureType.
                    if (body.Contains(StringResources.GetString2(62474)))
                    {
                        XmlSerializer describeSerializer = new XmlSerializer(typeof(DescribeFeatureTypeType), string.Empty);
                        DescribeFeatureTypeType describeRequest = (DescribeFeatureTypeType)describeSerializer.Deserialize(XmlReader.Create(xmlReader, settings));
                        string layerName = string.Empty;
                        // If the request names no type, layerName stays empty and GetLayerConfig
                        // falls back to the first configured layer.
                        if (describeRequest.TypeName.Count > 0)
                        {
                            layerName = describeRequest.TypeName[0].Name.ToLower();
                        }
                        LayerConfig layerConfig = GetLayerConfig(serviceConfig, layerName);
                        using (MemoryStream mstream = new MemoryStream())
                        {
                            serviceDataAccess.BuildFeatureSchema(layerConfig).Write(mstream);
                            return CreateXmlResponse(mstream);
                        }
                    }

                    if (body.Contains(StringResources.GetString2(62516)))
                    {
                        string location = Request.RequestUri.GetLeftPart(UriPartial.Path);
                        XmlSerializer serializer = new XmlSerializer(typeof(GetFeatureType), string.Empty);
                        GetFeatureType getFeatureRequest = (GetFeatureType)serializer.Deserialize(XmlReader.Create(xmlReader, settings));
                        // Matches the first query's first type name exactly and case-sensitively,
                        // unlike GetLayerConfig, which compares lower-cased names.
                        LayerConfig layerConfig = serviceConfig.LayerConfigs.FirstOrDefault(l => l.Name == getFeatureRequest.Query[0].typeName[0].Name);
                        if (layerConfig == null)
                        {
                            // A parameterless HttpResponseMessage has status 200, so this
                            // exception report is sent with an OK status.
                            HttpResponseMessage responseMessage = new HttpResponseMessage();
                            SetExceptionReport(responseMessage, WfsExceptionCode.LayerNotDefined, StringResources.GetString2(40864));
                            return responseMessage;
                        }
                        try
                        {
                            return CreateXmlResponse(serviceDataAccess.WriteFeatureCollection(location, folder, layerConfig, serviceName, getFeatureRequest));
                        }
                        catch (ArgumentException e)
                        {
                            HttpResponseMessage responseMessage = new HttpResponseMessage();
                            SetExceptionReport(responseMessage, WfsExceptionCode.InvalidParameterValue, e.Message);
                            return responseMessage;
                        }
                    }

                    return null;
                }
            }
        }

        [HttpGet]
        [Route("cydetia/rest/services/{folder}/{serviceName}/WFSServer")]
        public HttpResponseMessage WFS(string folder, string serviceName, [FromUri] WFSParameters parameter)
        {
            HttpResponseMessage responseMessage = new HttpResponseMessage();
            // Without a Request parameter no operation can be chosen, so a MissingParameterValue
            // report is returned at once.
            if (parameter.Request == null)
            {
                SetExceptionReport(responseMessage, WfsExceptionCode.MissingParameterValue, StringResources.GetString2(40674));
                return responseMessage;
            }

            ServiceConfig serviceConfig = ServiceLayerHelpers.FindServiceConfig(folder, serviceName, StringResources.GetString2(12554));
            if (ServiceLayerHelpers.AuthNeeded(serviceConfig))
            {
                HttpResponseMessage unauthorized = Request.CreateResponse(HttpStatusCode.Unauthorized);
                unauthorized.Headers.Add(StringResources.GetString2(40714), StringResources.GetString2(40750));
                return unauthorized;
            }

            Uri requestUri = Request.RequestUri;
            string location = requestUri.GetLeftPart(UriPartial.Path);
            // Lower-casing makes the checks below independent of the case the client used for the
            // operation name.
            string request = parameter.Request.ToLower();

            if (request == StringResources.GetString2(40764))
            {
                return GetCapabilities(parameter, location, serviceConfig);
            }
            if (request == StringResources.GetString2(40798))
            {
                return DescribeFeatureType(parameter, serviceConfig);
            }
            if (request == StringResources.GetString2(40840))
            {
                GetFeatureType getFeatureRequest = new GetFeatureType();
                List<QueryType> queries = new List<QueryType>();
                QueryType query = new QueryType();
                List<XmlQualifiedName> typeNames = new List<XmlQualifiedName>();
                // The type name is split on ':' and the second piece is kept, e.g. "ns:roads"
                // gives "roads" and "a:b:c" gives "b". The value therefore needs at least one
                // colon.
                typeNames.Add(new XmlQualifiedName(parameter.TypeName.Split(new char[] { ':' })[1]));
                query.typeName = typeNames;
                queries.Add(query);
                getFeatureRequest.Query = queries;
                // The result type is compared with the enum name ignoring case; any other value
                // leaves resultType at its default.
                if (string.Equals(parameter.ResultType, ResultTypeType.hits.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    getFeatureRequest.resultType = ResultTypeType.hits;
                }

                LayerConfig layerConfig = serviceConfig.LayerConfigs.FirstOrDefault(l => l.Name == getFeatureRequest.Query[0].typeName[0].Name);
                if (layerConfig == null)
                {
                    SetExceptionReport(responseMessage, WfsExceptionCode.LayerNotDefined, StringResources.GetString2(40864));
                    return responseMessage;
                }

                // No ArgumentException handling surrounds this call, unlike the matching call in
                // the POST handler.
                MemoryStream mstream = serviceDataAccess.WriteFeatureCollection(location, folder, layerConfig, serviceName, getFeatureRequest);
                return CreateXmlResponse(mstream);
            }

            return null;
        }

        private HttpResponseMessage DescribeFeatureType(WFSParameters parameter, ServiceConfig serviceConfig)
        {
            // A missing or empty Service parameter is reported as NotApplicable before any layer
            // lookup.
            if (string.IsNullOrEmpty(parameter.Service))
            {
                HttpResponseMessage responseMessage = new HttpResponseMessage();
                SetNotApplicableException(responseMessage, StringResources.GetString2(40894));
                return responseMessage;
            }

            string layerName = string.Empty;
            // A null TypeName or a value without a colon throws here. The empty catch keeps
            // layerName empty, so GetLayerConfig then returns the first layer.
            try
            {
                layerName = parameter.TypeName.Split(new char[] { ':' })[1].ToLower();
            }
            catch
            {
            }

            LayerConfig layerConfig = GetLayerConfig(serviceConfig, layerName);
            XmlSchema schema = serviceDataAccess.BuildFeatureSchema(layerConfig);
            using (MemoryStream mstream = new MemoryStream())
            {
                schema.Write(mstream);
                return CreateXmlResponse(mstream);
            }
        }

        /// <summary>
        /// Resolves a layer by name. An empty name selects the first configured layer. Otherwise
        /// each config name is lower-cased and compared with layerName, which both callers have
        /// already lower-cased, so "Roads" matches "roads". When nothing matches, it throws
        /// UnsupportedServerException instead of returning null.
        /// </summary>
        private static LayerConfig GetLayerConfig(ServiceConfig serviceConfig, string layerName)
        {
            LayerConfig layerConfig;
            if (string.IsNullOrEmpty(layerName))
            {
                layerConfig = serviceConfig.LayerConfigs[0];
            }
            else
            {
                layerConfig = serviceConfig.LayerConfigs.FirstOrDefault(l => l.Name.ToLower() == layerName);
            }
            if (layerConfig == null)
            {
                throw new UnsupportedServerException("LayerConfig not found");
            }
            return layerConfig;
        }

        private HttpResponseMessage GetCapabilities(WFSParameters parameter, string location, ServiceConfig serviceConfig)
        {
            // The builder writes the capabilities document for the whole service, using the
            // request path as the service address.
            MemoryStream mstream = serviceDataAccess.BuildLayerTemplateStream(location, serviceConfig);
            return CreateXmlResponse(mstream);
        }

        private HttpResponseMessage CreateXmlResponse(MemoryStream mstream)
        {
            HttpResponseMessage responseMessage = new HttpResponseMessage(HttpStatusCode.OK);
            // MemoryStream.ToArray copies the whole buffer whatever the stream position, so
            // callers don't need to rewind before passing the stream in.
            responseMessage.Content = new ByteArrayContent(mstream.ToArray());
            responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(StringResources.GetString2(40654));
            return responseMessage;
        }

        private void SetNotApplicableException(HttpResponseMessage responseMessage, string message)
        {
            SetExceptionReport(responseMessage, WfsExceptionCode.NotApplicable, message);
        }

        private void SetExceptionReport(HttpResponseMessage responseMessage, WfsExceptionCode code, string message)
        {
            // Builds a report holding exactly one exception whose code is the enum member's name,
            // e.g. WfsExceptionCode.LayerNotDefined becomes "LayerNotDefined".
            CydeTia.WFS.ExceptionReport report = new CydeTia.WFS.ExceptionReport();
            report.Exception = new CydeTia.WFS.ExceptionType[1];
            CydeTia.WFS.ExceptionType exception = new CydeTia.WFS.ExceptionType();
            exception.exceptionCode = code.ToString();
            exception.ExceptionText = message;
            report.Exception[0] = exception;
            report.version = StringResources.GetString2(9546);

            // The explicit namespace list sets the prefix used in the serialized report, in place
            // of the serializer's default namespace declarations.
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(StringResources.GetString2(40986), StringResources.GetString2(40996));

            MemoryStream mstream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(CydeTia.WFS.ExceptionReport));
            serializer.Serialize(mstream, report, namespaces);

            // Only the content is replaced, so the caller's status code is kept as it was.
            responseMessage.Content = new ByteArrayContent(mstream.ToArray());
            responseMessage.Content.Headers.ContentType = new MediaTypeHeaderValue(StringResources.GetString2(40654));
        }
    }
}
