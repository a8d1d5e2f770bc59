/*
 * Stores uploaded attachment files on disk and keeps their metadata as Hashtable records in the
 * current NHibernate session, using ObjectMapper to convert between those records and Attachment.
 * Upload and replace both write the file into a new folder, then resolve the layer id from the
 * project with ServiceLayerHelpers.GetLayerConfig, then insert or overwrite the record. Listing
 * and lookup return only records whose State is Valid. Deactivation sets State to Inactive instead
 * of deleting the record. Each public result is an anonymous object whose property name, such as
 * addAttachmentResult, sets the shape of the response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using App.Errors;
using App.Mapping;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using CydeTia.Sessions;
using Localization;
using NHibernate.Criterion;
using ServiceLayerManagement;

namespace Attachments
{
	internal class AttachmentController2
	{
		/// <summary>
		/// Converts Attachment to and from the Hashtable form that the session saves under the
		/// resource entity name.
		/// </summary>
		private ObjectMapper _mapper = new ObjectMapper();

		/// <summary>
		/// The file is written before any database work. The method returns the new record id in a
		/// SuccessModel, or an ErrorModel with id 0 when an UnsupportedServerException occurs. Any
		/// other exception reaches the caller.
		/// </summary>
		internal object UploadAttachment(string siteName,
			string username,
			int projectId,
			int featureId,
			HttpPostedFile file)
		{

			try
			{
				string folderName;
				string filePath;
				// Path.GetFileName keeps only the last segment of the client-supplied name, so the
				// file is written directly inside the new folder.
				CreateFileFilePath(Path.GetFileName(file.FileName), out folderName, out filePath);
				file.SaveAs(filePath);
				
				var project = ServiceLayerHelpers.GetLayerConfig(siteName, username, StringResources.GetString2(12554), projectId);
				int layerId = project.Id;
				Attachment attachment = new Attachment
				{
					FolderName = folderName,
					Name = Path.GetFileName(file.FileName),
					Size = file.ContentLength,
					ContentType = file.ContentType,
					FeatureId = featureId,
					LayerId = layerId
				};
				// The Id is read back from this call, because the record's key is known only after
				// the insert has been flushed.
				attachment = CreateAttachment(attachment);
				return new { addAttachmentResult = new SuccessModel(attachment.Id) };
			}
			catch (UnsupportedServerException e)
			{
				return new { addAttachmentResult = new ErrorModel(0, e.Message) };
			}
		}

		/// <summary>
		/// Each call makes a new folder named by a GUID in "N" format, which is 32 hex digits with
		/// no hyphens, so two uploads of "photo.png" never share a path. The result looks like
		/// {appRoot}{resource}/&lt;guid&gt;/photo.png.
		/// </summary>
		private static void CreateFileFilePath(string uploadFileName, out string folderName, out string filePath)
		{
			folderName = Guid.NewGuid().ToString("N");
			string destinationPath = string.Format("{0}{1}/{2}",
				HttpRuntime.AppDomainAppPath, StringResources.GetString2(14164), folderName);
			
			if (!Directory.Exists(destinationPath))
			{
				Directory.CreateDirectory(destinationPath);
			}
			filePath = string.Format("{0}/{1}", destinationPath, uploadFileName);
		}

		/// <summary>
		/// The replacement file goes into its own new folder, and the record's FolderName is
		/// switched to that folder. UpdateAttachment throws FileNotFoundException when the id has
		/// no Valid record, and this method does not catch it.
		/// </summary>
		internal object ReplaceAttachment(string siteName,
			string username,
			int projectId,
			int featureId,
			UpdateAttachmentRequest req)
		{

			try
			{
				HttpPostedFileBase file = req.attachment;
				string folderName;
				string filePath;
				CreateFileFilePath(Path.GetFileName(file.FileName), out folderName, out filePath);
				// HttpPostedFileBase is saved by copying its InputStream, which SaveStream does.
				SaveStream(file.InputStream, filePath);
				var project = ServiceLayerHelpers.GetLayerConfig(siteName, username, StringResources.GetString2(12554), projectId);
				int layerId = project.Id;
				Attachment attachment = new Attachment
				{
					Id = req.attachmentId,
					FolderName = folderName,
					Name = Path.GetFileName(file.FileName),
					Size = file.ContentLength,
					ContentType = file.ContentType,
					FeatureId = featureId,
					LayerId = layerId
				};
				attachment = UpdateAttachment(attachment);
				return new { updateAttachmentResult = new SuccessModel(attachment.Id) };
			}
			catch (UnsupportedServerException e)
			{
				return new { updateAttachmentResult = new ErrorModel(0, e.Message) };
			}
		}

		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one. The source stream is
		/// copied from its current position and is not disposed here.
		/// </summary>
		public void SaveStream(Stream stream, string outName)
		{
			using (var fileStream = new FileStream(outName, FileMode.Create))
			{
				stream.CopyTo(fileStream);
			}
		}

		/// <summary>
		/// attachmentIds is a comma-separated string, so "4, 7" parses to [4, 7]. An empty entry,
		/// as in "4,,7", makes int.Parse throw before the query runs. Ids that don't belong to this
		/// feature and layer simply don't appear in the results.
		/// </summary>
		internal object DeactivateAttachments(string siteName,
			string username,
			int projectId,
			int featureId,
			string attachmentIds)
		{
			var project = ServiceLayerHelpers.GetLayerConfig(siteName, username, StringResources.GetString2(12554), projectId);
			int layerId = project.Id;
			int[] attachmentIdArr = attachmentIds.Split(',').Select(i => int.Parse(i.Trim())).ToArray();
			var attachmentIndexList = SessionHelper.CurrentSession().CreateCriteria(StringResources.GetString2(14208))
				.Add(Restrictions.Eq("FeatureId", featureId))
				.Add(Restrictions.Eq("LayerId", layerId))
				.Add(Restrictions.InG("Id", attachmentIdArr))
				.List<Hashtable>()
				.ToList();
			List<ResultModel> resultList = new List<ResultModel>();
			foreach (Hashtable attachmentIndex in attachmentIndexList)
			{
				// The id is read before the try block so that an ErrorModel can report which
				// record failed.
				int tmpId = (int) attachmentIndex["Id"];
				try
				{
					// The row is kept and only marked inactive, so later listings and lookups
					// filtered on State.Valid skip it.
					attachmentIndex["State"] = State.Inactive;
					SessionHelper.CurrentSession().SaveOrUpdate(attachmentIndex);
					resultList.Add(new SuccessModel(tmpId));
				}
				catch (UnsupportedServerException e)
				{
					resultList.Add(new ErrorModel(tmpId, e.Message));
				}
			}
			// One flush after the loop writes all changes together, and a failure here is not
			// reported per item in resultList.
			SessionHelper.CurrentSession().Flush();
			return new { deleteAttachmentResults = resultList };
		}

		/// <summary>
		/// The lookup filters on id, layer and Valid state. It throws FileNotFoundException when
		/// nothing matches and maps the first match otherwise.
		/// </summary>
		internal Attachment FindAttachment(string siteName,
			string username,
			int projectId,
			int featureId,
			int attachmentId
			)
		{
			var project = ServiceLayerHelpers.GetLayerConfig(siteName, username, StringResources.GetString2(12554), projectId);
			int layerId = project.Id;
			var wrapperList = SessionHelper.CurrentSession().CreateCriteria(StringResources.GetString2(14208))
				.Add(Restrictions.Eq("Id", attachmentId))
				.Add(Restrictions.Eq("LayerId", layerId))
				.Add(Restrictions.Eq("State", State.Valid))
				.List<Hashtable>()
				.ToList()
			;

			if (!wrapperList.Any())
			{
				throw new FileNotFoundException();
			}

			return _mapper.FromHashtable<Attachment>(wrapperList[0]);
		}
		
		
		/// <summary>
		/// Only id, contentType, size and name are exposed, and FolderName is left out. When
		/// nothing matches, the result is an empty attachmentInfos list.
		/// </summary>
		internal object ListAttachments(string siteName,
			string username,
			int projectId,
			int featureId)
		{
			var project = ServiceLayerHelpers.GetLayerConfig(siteName, username, StringResources.GetString2(12554), projectId);
			int layerId = project.Id;
			List<Attachment> attachmentList = GetAttachment(layerId, featureId);
			List<object> result = new List<object>();

			foreach (var attachment in attachmentList)
			{
				result.Add(new {id = attachment.Id, contentType = attachment.ContentType, size = attachment.Size, name =attachment.Name});
			}
			return new { attachmentInfos = result };
		}
		
		/// <summary>
		/// Loads every Valid record for the given layer and feature pair and maps each one to an
		/// Attachment.
		/// </summary>
		private List<Attachment> GetAttachment(int layerId, int featureId)
		{
			List<Attachment>  attachmentList = new List<Attachment>();
			var attachmentIndexList = SessionHelper.CurrentSession().CreateCriteria(StringResources.GetString2(14208))
				.Add(Restrictions.Eq("LayerId", layerId))
				.Add(Restrictions.Eq("FeatureId", featureId))
				.Add(Restrictions.Eq("State", State.Valid))
				.List<Hashtable>()
				.ToList()
			;

			foreach (var attachmentIndex in attachmentIndexList)
			{
				attachmentList.Add(_mapper.FromHashtable<Attachment>(attachmentIndex));
			}

			return attachmentList;
		}

		/// <summary>
		/// The flush forces the insert, so the generated key can be read from the wrapper's "Id"
		/// entry and copied onto the attachment.
		/// </summary>
		private Attachment CreateAttachment(Attachment attachment)
		{
			Hashtable wrapper = _mapper.ToHashtable<Attachment>(attachment);
			SessionHelper.CurrentSession().Save(StringResources.GetString2(14208), wrapper);
			SessionHelper.CurrentSession().Flush();
			attachment.Id = (int)wrapper["Id"];
			return attachment;
		}

		/// <summary>
		/// Replace the old attachment.
		/// </summary>
		/// <param name="attachment">new attachment</param>
		private Attachment UpdateAttachment(Attachment attachment)
		{
			// The record is found by id and Valid state alone. If none exists,
			// FileNotFoundException is thrown.
			var attachmentIndexList = SessionHelper.CurrentSession().CreateCriteria(StringResources.GetString2(14208))
				.Add(Restrictions.Eq("Id", attachment.Id))
				.Add(Restrictions.Eq("State", State.Valid))
				.List<Hashtable>()
				.ToList()
			;
			if (attachmentIndexList.Count == 0)
			{
				throw new FileNotFoundException();
			}

			Hashtable attachmentJson = _mapper.ToHashtable<Attachment>(attachment);
			// Every mapped key of the new attachment overwrites the loaded record. Its Id matches
			// the looked-up one, so the record keeps its identity while taking the new folder,
			// name, size and type.
			foreach (object key in attachmentJson.Keys)
			{
				attachmentIndexList[0][key] = attachmentJson[key];
			}

			SessionHelper.CurrentSession().Save(StringResources.GetString2(14208), attachmentIndexList[0]);
			SessionHelper.CurrentSession().Flush();
			return attachment;
		}
	}
}
