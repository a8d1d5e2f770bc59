/*
 * Answers ArcGIS-style discovery and login requests for authorized callers. The REST info route
 * returns JSON with service and token URLs built from the application root. The SOAP services
 * route reads the posted envelope and switches on the operation element's name. It returns fixed
 * faults, the base URL, or folder and service names taken from the host configuration. The tokens
 * route exchanges a username and password for an access token and converts its expiry into Unix
 * seconds.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Xml;
using CydeTia.Filters;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using CydeTia.Publishing;
using ServerHelper = CydeTia.Core.ServerHelper;
using Hosting;
using IdentityAuth;
using KmlExport;
using Newtonsoft.Json;

#endregion

namespace CydeTia.Controllers
{
    [CatalogAuthorize]
    public class InfoController : Controller
    {
        private KmlExporter kmlExporter = new KmlExporter();

        [RequestHeaderFilter]
        [Route("cydetia/rest/info")]
        public ActionResult Info(Format format)
        {
            var result = new ServerInfo();
            result.soapUrl = new Uri(Request.Url, Url.Content("~/")) + "arcgis/services";
            result.secureSoapUrl = null;
            result.authInfo = new AuthInfo();
            result.authInfo.isTokenBasedSecurity = true;
            result.authInfo.tokenServicesUrl = new Uri(Request.Url, Url.Content("~/")) + "arcgis/tokens";
            result.authInfo.shortLivedTokenValidity = 60;
            // The requested response format selects the JSON formatting that is passed to the
            // serializer.
            return Content(JsonConvert.SerializeObject(result, ServiceMapper.GetJsonFormatting(format.responseFormat)), "application/json");
        }

        [RequestHeaderFilter]
        [Route("cydetia/services")]
        public ActionResult Services()
        {
            // The {0} placeholder receives the operation's body content.
            const string content = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>{0}</soap:Body></soap:Envelope>";
            string notFoundContent = string.Format(content, @"<faultstring>Requested URL does not exist (check spelling of requested URL.)&#xD;Requested document does not exist (possibly excluded by configuration.)</faultstring>");
            // Unlike the template above, this one declares the ns prefix that the generated nodes
            // use.
            const string getServices = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:ns=\"http://www.esri.com/schemas/ArcGIS/10.4\"><soap:Body>{0}</soap:Body></soap:Envelope>";
            string badRequestContent = string.Format(getServices, @"<ns:GenericFaultException /><soap:Fault xmlns:ns=""http://www.esri.com/schemas/ArcGIS/10.4""><faultcode>soap:Server</faultcode><faultstring>Bad Request</faultstring><detail><ns:GenericFaultException /></detail></soap:Fault>");

            XmlDocument xmlObject = new XmlDocument();
            using (Stream inStream = Request.InputStream)
            {
                // The position is rewound to 0 because earlier pipeline stages may already have
                // read the body. Without the rewind, Load would see an empty stream.
                inStream.Position = 0;
                using (StreamReader sr = new StreamReader(inStream, Encoding.UTF8))
                {
                    xmlObject.Load(sr);
                }
            }
            string tmpResultRequest = "";
            // This assumes Body is the envelope's first child and the operation is Body's first
            // child. A soap Header placed before Body would be picked up instead.
            var tmpSoapOpNode = xmlObject.DocumentElement.ChildNodes[0].ChildNodes[0];
            // An operation not listed here leaves the result empty, so the response is an empty
            // text/xml body.
            switch (tmpSoapOpNode.LocalName)
            {
                case "GetFolders":
                    tmpResultRequest = notFoundContent;
                    break;
                case "GetServerInfo":
                    tmpResultRequest = badRequestContent;
                    break;
                case "GetSchema":
                    tmpResultRequest = string.Format(content, ServerHelper.GetBaseUrl());
                    break;
                case "GetServices":
                    tmpResultRequest = string.Format(getServices, GetServices());
                    break;
                case "GetServiceDescriptions":
                    // For <GetServiceDescriptions><F>Roads</F>, the value taken is the text
                    // "Roads". A missing or empty name yields a template with an empty body.
                    var folderName = tmpSoapOpNode.FirstChild?.FirstChild?.Value;
                    tmpResultRequest = "";
                    if (!string.IsNullOrEmpty(folderName))
                    {
                        tmpResultRequest = GetDescriptionsOfFolder(folderName);
                    }
                    tmpResultRequest = string.Format(getServices, tmpResultRequest);
                    break;
            }

            return Content(tmpResultRequest, "text/xml");
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower. Single throws if no folder matches or if
        /// more than one does.
        /// </summary>
        private static string GetDescriptionsOfFolder(string folderName)
        {
            var folderId = HostConfigLoader.GetHostConfig().Folders.Single(f => f.Name.ToLower() == folderName.ToLower()).Id;
            var serviceConfigs = HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.FolderId == folderId).ToList();
            string nodes = "";
            foreach (var s in serviceConfigs)
            {
                // Each entry has the form "Roads/Streets/" followed by the ServiceType name, and
                // the entries are concatenated with no separator.
                nodes += string.Format("<ns:NAME>{0}/{1}/{2}</ns:NAME>", folderName, s.Name, s.ServiceType.ToString());
            }

            return nodes;
        }

        private string GetServices()
        {
            var foldersName = HostConfigLoader.GetHostConfig().Folders.Select(s => s.Name).ToArray();
            var nodes = "";
            foreach (var f in foldersName)
            {
                // The folder name is repeated three times: "Roads" becomes
                // <ns:string>Roads/Roads/Roads</ns:string>.
                nodes += string.Format("<ns:string>{0}</ns:string>", string.Format("{0}/{0}/{0}", f));
            }

            return nodes;
        }

        [RequestHeaderFilter]
        [Route("cydetia/tokens")]
        public async Task<ActionResult> TokensAsync(TokenRequest tokenRequest)
        {
            var test = await new IdentityTokenClient().RequestTokenAsync(tokenRequest.username, tokenRequest.password);

            // ExpiresIn is counted in seconds from now. For example, 3600 gives the current UTC
            // time plus one hour, which is then expressed as whole seconds since 1970-01-01 UTC.
            // The Int32 cast drops the fractional part.
            var utc0 = DateTime.UtcNow.AddSeconds(test.ExpiresIn);
            var t = utc0 - new DateTime(1970, 1, 1);
            var secondsSinceEpoch = (Int32)t.TotalSeconds;

            // No AllowGet flag is passed, so MVC rejects this JSON result for GET requests, and
            // only POST receives the token.
            return Json(new
            {
                token = test.AccessToken,
                expires = secondsSinceEpoch
            });
        }
    }
}
