/*
 * Base Web API controller that writes a WMS ServiceExceptionReport as XML into a given response;
 * the status code is left unchanged.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Xml.Serialization;
using GeospatialServices.Ogc.Wms;

namespace CydeTia.Controllers
{
	public class WMSBase : ApiController
	{

		/// <summary>
		/// Uses the NotApplicable code when the caller gives none.
		/// </summary>
		public void SetResponseToServiceException(HttpResponseMessage response, string message)
		{
			SetResponseToServiceException(response, WmsExceptionCode.NotApplicable, message);
		}

		public void SetResponseToServiceException(HttpResponseMessage response, WmsExceptionCode code, string message)
		{
			var report = new ServiceExceptionReport();
			report.ServiceExceptionList.Add(new ServiceException(code, message));
			var ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the OGC namespace makes it the default namespace, so
			// elements carry no prefix.
			ns.Add("", "http://www.opengis.net/ogc");
			MemoryStream stream = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(typeof(ServiceExceptionReport));
			serializer.Serialize(stream, report, ns);
			response.Content = new ByteArrayContent(stream.ToArray());
			response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/xml");
		}
	}
}
