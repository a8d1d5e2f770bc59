/*
 * Serves REST endpoints for one feature's attachments under a folder, service, layer and feature
 * route, handing each call to AttachmentController2 and shaping its result as JSON, plain text or
 * a file download. The route segments are bound as action parameters, but the add action reads its
 * upload from the current request's files instead of a bound parameter. List output can be wrapped
 * in a caller-named callback once that name passes a pattern check.
 */
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;

using CydeTia.Models;
using CydeTia.Models.RequestModel;
using CydeTia.Models.AdminViewModels;

using System.Runtime.CompilerServices;
using Attachments;
using Http.PlainText;
using Newtonsoft.Json;
using CydeTia.Publishing;

namespace CydeTia.Controllers
{
	[RoutePrefix("cydetia/rest/services/{folder}/{serviceName}/FeatureServer/{layerId:int}/{featureId:int}")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class AttachmentController : ApiController
	{
		private AttachmentController2 _attachmentService;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public AttachmentController()
		{
			_attachmentService = new AttachmentController2();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AttachmentController()
		{
			// LicenseManager.Validate throws when no valid license is granted for this type, so a
			// failure here stops the type from initializing and every later request to this
			// controller fails.
			LicenseManager.Validate(typeof(AttachmentController));
		}
		
		[HttpPost]
		[Route("AddAttachment")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult AddAttachment(string folder, string serviceName, int layerId, int featureId)
		{
			// Only the multipart part named "attachment" is passed on; if there is no such part,
			// the indexer gives null.
			var postedFile = HttpContext.Current.Request.Files["attachment"];

			return Json(_attachmentService.UploadAttachment(folder, serviceName, layerId, featureId, postedFile));
		}
		
		[HttpPost]
		[Route("UpdateAttachment")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult UpdateAttachment(string folder, string serviceName, int layerId, int featureId, UpdateAttachmentRequest updateAttachmentRequest)
		{
			return Json(_attachmentService.ReplaceAttachment(folder, serviceName, layerId, featureId, updateAttachmentRequest));
		}
		
		[HttpGet]
		[HttpPost]
		[Route("Attachments")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult Attachments(string folder, string serviceName, int layerId, int featureId, [FromUri]Format format)
		{
			// Serialized here instead of through Json() so the indentation follows the requested
			// responseFormat and the text can be wrapped by ApplyCallback before it is sent as
			// plain text.
			var result = JsonConvert.SerializeObject(_attachmentService.ListAttachments(folder, serviceName, layerId, featureId), ServiceMapper.GetJsonFormatting(format.responseFormat));
			result = ApplyCallback(format, result);
			
			return new PlainTextResult(result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ApplyCallback(Format format, string result)
		{
			if (!string.IsNullOrEmpty(format.callback))
			{
				// Accepts one or more dot-separated identifiers, each starting with a letter,
				// underscore or dollar sign; "app.onLoad" passes, while "1cb" or "a..b" end the
				// request with 400 Bad Request.
				if (!System.Text.RegularExpressions.Regex.IsMatch(format.callback, @"^[A-Za-z_$][\w$]*(\.[A-Za-z_$][\w$]*)*$"))
				{
					throw new HttpResponseException(HttpStatusCode.BadRequest);
				}

				// The callback name and the serialized body are inserted into a format string
				// taken from the string resources.
				result = string.Format(Localization.StringResources.GetString2(42372), format.callback, result);
			}
			return result;
		}
		
		[HttpPost]
		[Route("DeleteAttachments")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult DeleteAttachments(string folder, string serviceName, int layerId, int featureId, [FromBody]DeleteAttachmentRequest deleteAttachmentRequest)
		{
			return Json(_attachmentService.DeactivateAttachments(folder, serviceName, layerId, featureId, deleteAttachmentRequest.attachmentIds));
		}

		[AcceptVerbs("GET", "POST")]
		[Route("Attachments/{attachmentId:int}")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public HttpResponseMessage AttachmentDetail(string folder, string serviceName, int layerId, int featureId, int attachmentId)
		{
			Attachment attachment = _attachmentService.FindAttachment(folder, serviceName, layerId, featureId, attachmentId);

			HttpResponseMessage result = new HttpResponseMessage(HttpStatusCode.OK);

			// The file is read from a folder under the application root that is named by a string
			// resource, then the attachment's own folder and file name.
			string filePath = string.Format("{0}/{1}/{2}/{3}", HttpRuntime.AppDomainAppPath, Localization.StringResources.GetString2(14164), attachment.FolderName, attachment.Name);
			result.Content = new ByteArrayContent(System.IO.File.ReadAllBytes(filePath));
			result.Content.Headers.ContentType = new MediaTypeHeaderValue(attachment.ContentType);
			// An "attachment" disposition with the stored name makes clients save the bytes as a
			// file under that name.
			result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment") { FileName = attachment.Name };
			
			return result;
		}
		
	}
}
