/*
 * Stores, replaces, lists and soft-deletes file attachments that belong to a feature of a
 * feature-server layer. Each upload is written to a fresh GUID-named folder under the
 * application's Attachments directory. A row describing it is kept through the per-request
 * NHibernate session as a Hashtable-based entity named "Attachment", and the adapter converts
 * between those Hashtables and Attachment objects. Layer ids are resolved from folder, service
 * name and UI layer id through the metadata config. Deletion only marks rows Inactive, and the
 * reads here filter on State Active.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using NHibernate.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace CydeTia.Services
{
    class AttachmentService
    {
        HashtableAdapter _hashtableAdapter = new HashtableAdapter();
        /// <summary>
        /// This instance is used only inside nameof to spell column names, so renaming a property
        /// also changes the criteria keys.
        /// </summary>
        Attachment attachmentColumnName = new Attachment();
        /// <summary>
        /// The file is saved to disk before the layer lookup and the insert. Only CustomException
        /// becomes an error result; other exceptions propagate to the caller.
        /// </summary>
        internal object AddAttachment(String folder, string serviceName, int layerUIId, int featureId, HttpPostedFile postedFile)
        {
            try
            {
                string folderName, filePath;
                _createFolder(Path.GetFileName(postedFile.FileName), out folderName, out filePath);
                postedFile.SaveAs(filePath);

                var layerId = MetaDataConfigHelper.FindLayer(folder, serviceName, "FeatureServer", layerUIId).Id;
                var attachment = new Attachment
                {
                    FolderName = @folderName,
                    Name = Path.GetFileName(postedFile.FileName),
                    Size = postedFile.ContentLength,
                    ContentType = postedFile.ContentType,
                    FeatureId = featureId,
                    LayerId = layerId
                };
                // Takes the returned object, whose Id the flush filled in, as the id for the
                // success result.
                attachment= _insertAttachment(attachment);
                return new { addAttachmentResult = new SuccessModel(attachment.Id) };
            }
            catch (CustomException ex)
            {
                return new { addAttachmentResult = new ErrorModel(0, ex.Message) }; 
            }
        }

        /// <summary>
        /// Each call creates a new GUID folder of 32 hex digits, so two files with the same name
        /// never share a path. Only the folder name is stored in the row, not the full path.
        /// </summary>
        private static void _createFolder(String fileName, out string folderName,out string filePath)
        {
            folderName = Guid.NewGuid().ToString("N");
            var folderPath = String.Format("{0}\\{1}\\{2}", HttpRuntime.AppDomainAppPath, "Attachments", folderName);
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            filePath = String.Format("{0}\\{1}", folderPath, fileName);
        }

        /// <summary>
        /// Copies the upload from its input stream into a new folder, then updates the row keyed by
        /// the request's attachment id.
        /// </summary>
        internal object UpdateAttachment(string folder,string serviceName,int layerUIId,int featureId, UpdateAttachmentRequest updateAttachmentRequest)
        {
            try
            {
                var postedFile=updateAttachmentRequest.attachment;
                string folderName, filePath;
                _createFolder(Path.GetFileName(postedFile.FileName), out folderName, out filePath);
                
                _writeFileFromStream(postedFile.InputStream, filePath);
                var layerId= MetaDataConfigHelper.FindLayer(folder, serviceName, "FeatureServer", layerUIId).Id;
                var attachment = new Attachment
                {
                    Id=updateAttachmentRequest.attachmentId,
                    FolderName = @folderName,
                    Name = Path.GetFileName(postedFile.FileName),
                    Size = postedFile.ContentLength,
                    ContentType = postedFile.ContentType,
                    FeatureId = featureId,
                    LayerId = layerId
                };
                attachment = _updateAttachment(attachment);

                return new { updateAttachmentResult = new SuccessModel(attachment.Id) };
            }
            catch (CustomException ex)
            {
                return new { updateAttachmentResult = new ErrorModel(0, ex.Message) };
            }
        }

        /// <summary>
        /// FileMode.Create truncates any file already at that path.
        /// </summary>
        public void _writeFileFromStream(Stream stream, String toFile)
        {
            using (var fileStream = new FileStream(toFile, FileMode.Create))
            {
                stream.CopyTo(fileStream);
            }
        }

        /// <summary>
        /// attachmentIds is a comma list such as "3, 7", which is parsed to [3, 7]. A non-numeric
        /// or empty entry makes Int32.Parse throw before any row is touched. Only rows matching the
        /// feature, the layer and the ids are changed, so an unknown id gets no entry in results.
        /// </summary>
        internal object DeleteAttachments(string folder, string serviceName, int layerUIId, int featureId, string attachmentIds)
        {
            var layerId = MetaDataConfigHelper.FindLayer(folder, serviceName, "FeatureServer", layerUIId).Id;
            var ids = attachmentIds.Split(',').Select(i => Int32.Parse(i.Trim())).ToArray();
            var attachments = ContextPerRequest.Session.CreateCriteria(nameof(Attachment)).Add(Restrictions.Eq(nameof(attachmentColumnName.FeatureId), featureId)).Add(Restrictions.Eq(nameof(attachmentColumnName.LayerId), layerId)).Add(Restrictions.InG(nameof(attachmentColumnName.Id), ids)).List<Hashtable>().ToList();
            var results = new List<ResultModel>();
            foreach (var attachment in attachments)
            {
                var id = (int)attachment[nameof(attachmentColumnName.Id)];
                try
                {
                    // This soft delete only changes the state. Each row is saved here and written
                    // by the single Flush after the loop.
                    attachment[nameof(attachmentColumnName.State)] = State.Inactive;
                    ContextPerRequest.Session.SaveOrUpdate(nameof(Attachment), attachment);
                    results.Add(new SuccessModel(id));
                }
                catch (CustomException ex)
                {
                    results.Add(new ErrorModel(id, ex.Message));
                }
            }
            ContextPerRequest.Session.Flush();
            return new { results };
        }

        /// <summary>
        /// Looks up one active attachment by id within the layer. No match throws
        /// FileNotFoundException rather than returning null.
        /// </summary>
        internal Attachment AttachmentDetail(string folder, string serviceName, int layerUIId, int featureId, int attachmentId)
        {
            var layerId = MetaDataConfigHelper.FindLayer(folder, serviceName, "FeatureServer", layerUIId).Id;
            var hashtableAttachments = ContextPerRequest.Session.CreateCriteria(nameof(Attachment)).Add(Restrictions.Eq(nameof(attachmentColumnName.Id), attachmentId)).Add(Restrictions.Eq(nameof(attachmentColumnName.LayerId), layerId)).Add(Restrictions.Eq(nameof(attachmentColumnName.State), State.Active)).List<Hashtable>().ToList();
            if(hashtableAttachments.Count==0)
                throw new FileNotFoundException();

            return _hashtableAdapter.HashtableToObject<Attachment>(hashtableAttachments[0]);
        }

        /// <summary>
        /// Returns { attachmentInfos = [...] } with id, contentType, size and name for each active
        /// attachment. The list is empty when the feature has none.
        /// </summary>
        internal object Attachments(string folder, string serviceName, int layerUIId, int featureId)
        {
            var layerId = MetaDataConfigHelper.FindLayer(folder, serviceName, "FeatureServer", layerUIId).Id;
            var attachments = _getAttachments(layerId, featureId);
            var attachmentInfos = new List<object>();
            foreach (var attachment in attachments)
            {
                attachmentInfos.Add(new
                {
                    id = attachment.Id,
                    contentType = attachment.ContentType,
                    size = attachment.Size,
                    name = attachment.Name
                });
            }
            return new
            {
                attachmentInfos
            };
        }

        private List<Attachment> _getAttachments(int layerId,int featureId)
        {
            var attachments = new List<Attachment>();
            var hashtableAttachments = ContextPerRequest.Session.CreateCriteria(nameof(Attachment)).Add(Restrictions.Eq(nameof(attachmentColumnName.LayerId), layerId)).Add(Restrictions.Eq(nameof(attachmentColumnName.FeatureId),featureId)).Add(Restrictions.Eq(nameof(attachmentColumnName.State), State.Active)).List<Hashtable>().ToList();

            foreach (Hashtable hashtableAttachment in hashtableAttachments)
            {
                attachments.Add(_hashtableAdapter.HashtableToObject<Attachment>(hashtableAttachment));
            }
            return attachments;
        }

        /// <summary>
        /// After Flush, the generated key is read back from the saved Hashtable and copied onto the
        /// object.
        /// </summary>
        private Attachment _insertAttachment(Attachment attachment)
        {
            var hashtableColumn = _hashtableAdapter.ObjectToHashtable(attachment);
            ContextPerRequest.Session.Save(nameof(Attachment), hashtableColumn);
            ContextPerRequest.Session.Flush();
            attachment.Id = (int)hashtableColumn[nameof(attachmentColumnName.Id)];
            
            return attachment;
        }

        /// <summary>
        /// Loads the active row by Id alone, overwrites it with every key the adapter produces from
        /// the new object, and saves it.
        /// </summary>
        private Attachment _updateAttachment(Attachment attachment)
        {
            var hashtableAttachments = ContextPerRequest.Session.CreateCriteria(nameof(Attachment)).Add(Restrictions.Eq(nameof(attachmentColumnName.Id), attachment.Id)).Add(Restrictions.Eq(nameof(attachmentColumnName.State), State.Active)).List<Hashtable>().ToList();

            // A missing or already inactive id throws FileNotFoundException, which
            // UpdateAttachment does not catch.
            if (hashtableAttachments.Count == 0)
                throw new FileNotFoundException();

            var hashtableColumn = _hashtableAdapter.ObjectToHashtable(attachment);
            foreach (var key in hashtableColumn.Keys)
            {
                hashtableAttachments[0][key] = hashtableColumn[key];
            }
            ContextPerRequest.Session.Save(nameof(Attachment), hashtableAttachments[0]);
            ContextPerRequest.Session.Flush();

            return attachment;
        }

    }
}
