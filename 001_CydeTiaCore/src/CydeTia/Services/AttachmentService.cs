/*
 * Stores and manages file attachments tied to one feature of a feature-server layer. Each public
 * method first turns folder, service name and layer UI id into the layer's Id through
 * MetaDataConfigHelper. It then works on the "attachment" entity as Hashtable rows in the
 * request-scoped NHibernate session, converting to and from Attachment through HashtableAdapter.
 * Uploads write the file into a new GUID-named folder under AppData\Attachments and record that
 * folder with the row. Deletion marks rows inactive, reads return only rows whose State is 0, and
 * results come back as anonymous objects wrapping success or error models.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hashtable = System.Collections.Hashtable;
using CydeTia.Adapters;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.RequestModel;
using NHibernate;
using NHibernate.Criterion;
using CydeTia.Helpers;
using System.Web;
using CydeTia.Configs;
using System.Timers;
using static CydeTia.Models.AdminViewModels.Connection;

namespace CydeTia.Services
{
    public class AttachmentService
    {
        /// <summary>
        /// Converts between Attachment objects and the Hashtable rows used by the dynamic
        /// "attachment" entity.
        /// </summary>
        private readonly HashtableAdapter _hashTableAdapter;
        private Attachment _model;

        public AttachmentService()
        {
            _hashTableAdapter = new HashtableAdapter();
            _model = new Attachment();
        }
        /// <summary>
        /// The file is written to disk before the layer lookup and the insert; only CustomException
        /// becomes an ErrorModel with id 0, and other exceptions reach the caller.
        /// </summary>
        public object AddAttachment(string folder, string serviceName, int layerUiId, int featureId, System.Web.HttpPostedFile postedFile)
        {
            try
            {
                string fileName, filePath;
                // Path.GetFileName keeps only the bare client file name, so no directory part from
                // the client is joined onto the storage folder.
                _generateFileName(Path.GetFileName(postedFile.FileName), out fileName, out filePath);
                postedFile.SaveAs(filePath);

                var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, ServiceType.FeatureServer.ToString(), layerUiId);

                var layerId = layerConfig.Id;

                // FolderName holds the generated GUID folder, while Name keeps the original file
                // name shown to clients.
                var attachment = new Attachment()
                {
                    FolderName = fileName,
                    Name = Path.GetFileName(postedFile.FileName),
                    Size = postedFile.ContentLength,
                    ContentType = postedFile.ContentType,
                    FeatureId = featureId,
                    LayerId = layerId
                };

                // Insert flushes and fills in the generated Id, which is the value the success
                // result reports.
                attachment = Insert(attachment);

                return new { addAttachmentResult = new SuccessModel(attachment.Id) };
            }
            catch (CustomException e)
            {
                return new { addAttachmentResult = new ErrorModel(0, e.Message) };
            }
        }

        /// <summary>
        /// Gives each upload its own GUID-named folder so two files with the same name never
        /// overwrite each other, creating it if absent. Example: for "report.pdf", folderName is
        /// the new GUID and filePath is AppDomainAppPath + "AppData\Attachments\" + that GUID +
        /// "\report.pdf".
        /// </summary>
        private static void _generateFileName(string fileName, out string folderName, out string filePath)
        {
            folderName = Guid.NewGuid().ToString();
            var appDataPath = HttpRuntime.AppDomainAppPath + "AppData\\Attachments\\" + folderName;
            if (!Directory.Exists(appDataPath))
            {
                Directory.CreateDirectory(appDataPath);
            }
            filePath = appDataPath + "\\" + fileName;
        }

        /// <summary>
        /// Replaces an existing attachment: the new file goes into a fresh GUID folder, and the row
        /// with attachmentId is rewritten to point at it.
        /// </summary>
        public object UpdateAttachment(string folder, string serviceName, int layerUiId, int featureId, UpdateAttachmentRequest updateAttachmentRequest)
        {
            try
            {
                var attachment = updateAttachmentRequest.attachment;
                string fileName, filePath;
                _generateFileName(Path.GetFileName(attachment.FileName), out fileName, out filePath);

                // The request carries a stream rather than an HttpPostedFile, so the bytes are
                // copied to disk with _writeFileFromStream.
                _writeFileFromStream(attachment.InputStream, filePath);

                var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, ServiceType.FeatureServer.ToString(), layerUiId);

                var layerId = layerConfig.Id;

                var attachmentModel = new Attachment()
                {
                    Id = updateAttachmentRequest.attachmentId,
                    FolderName = fileName,
                    Name = Path.GetFileName(attachment.FileName),
                    Size = attachment.ContentLength,
                    ContentType = attachment.ContentType,
                    FeatureId = featureId,
                    LayerId = layerId
                };

                // Update throws FileNotFoundException when no active row has this Id; that is not
                // a CustomException, so it is not turned into an error result.
                attachmentModel = Update(attachmentModel);

                return new { updateAttachmentResult = new SuccessModel(attachmentModel.Id) };
            }
            catch (CustomException e)
            {
                return new { updateAttachmentResult = new ErrorModel(0, e.Message) };
            }
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file at toFile, and copying starts at the
        /// stream's current position.
        /// </summary>
        public void _writeFileFromStream(Stream stream, string toFile)
        {
            using (FileStream fileToSave = new FileStream(toFile, FileMode.Create))
            {
                stream.CopyTo(fileToSave);
            }
        }

        /// <summary>
        /// Soft-deletes: matching rows for this feature and layer get State Inactive instead of
        /// being removed, and ids with no matching row simply have no entry in the results.
        /// </summary>
        public object DeleteAttachments(string folder, string serviceName, int layerUiId, int featureId, string attachmentIds)
        {
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, ServiceType.FeatureServer.ToString(), layerUiId);

            var layerId = layerConfig.Id;
            // Parses a comma list such as "3, 7" into [3, 7]; an empty or non-numeric entry makes
            // int.Parse throw before any query runs.
            var arrayOfAttachmentId = attachmentIds.Split(',').Select(i => int.Parse(i.Trim())).ToArray();
            var objects = ContextPerRequest.GetCurrentSession().CreateCriteria("attachment")
                .Add(Restrictions.Eq("FeatureId", featureId))
                .Add(Restrictions.Eq("LayerId", layerId))
                .Add(Restrictions.InG<int>("Id", arrayOfAttachmentId))
                .List<Hashtable>()
                .ToList();
            var results = new List<ResultModel>();
            foreach (var o in objects)
            {
                var id = (int)o["Id"];
                try
                {
                    o["State"] = State.Inactive;
                    ContextPerRequest.GetCurrentSession().SaveOrUpdate(o);
                    results.Add(new SuccessModel(id));
                }
                catch (CustomException e)
                {
                    results.Add(new ErrorModel(id, e.Message));
                }
            }

            // The per-row SaveOrUpdate calls are written to the database by this single Flush
            // after the loop.
            ContextPerRequest.GetCurrentSession().Flush();

            return new { deleteAttachmentResults = results };
        }

        /// <summary>
        /// Returns the active attachment with this Id on the resolved layer, or throws
        /// FileNotFoundException if there is none.
        /// </summary>
        public Attachment AttachmentDetail(string folder, string serviceName, int layerUiId, int featureId, int attachmentId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, ServiceType.FeatureServer.ToString(), layerUiId);

            var layerId = layerConfig.Id;
            var objects = ContextPerRequest.GetCurrentSession().CreateCriteria("attachment")
                .Add(Restrictions.Eq("Id", attachmentId))
                .Add(Restrictions.Eq("LayerId", layerId))
                .Add(Restrictions.Eq("State", 0))
                .List<Hashtable>()
                .ToList();
            if (objects.Count == 0)
            {
                throw new FileNotFoundException();
            }

            var attachment = _hashTableAdapter.HashtableToObject<Attachment>(objects[0]);

            return attachment;
        }

        public object Attachments(string folder, string serviceName, int layerUiId, int featureId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, ServiceType.FeatureServer.ToString(), layerUiId);

            var layerId = layerConfig.Id;

            var attachments = GetAttachment(layerId, featureId);

            var data = new List<object>();
            foreach (var attachment in attachments)
            {
                data.Add(new
                {
                    attachment.Id,
                    attachment.ContentType,
                    attachment.Size,
                    attachment.Name
                });

            }
            return new { attachmentInfos = data };
        }

        /// <summary>
        /// Active rows are those with State 0; each row is converted to an Attachment.
        /// </summary>
        private List<Attachment> GetAttachment(int layerId, int featureId)
        {
            var result = new List<Attachment>();
            foreach (var o in ContextPerRequest.GetCurrentSession().CreateCriteria("attachment")
                .Add(Restrictions.Eq("LayerId", layerId))
                .Add(Restrictions.Eq("FeatureId", featureId))
                .Add(Restrictions.Eq("State", 0))
                .List<Hashtable>().ToList())
            {
                result.Add(_hashTableAdapter.HashtableToObject<Attachment>(o));
            }
            return result;
        }

        private Attachment Insert(Attachment attachment)
        {
            var obj = _hashTableAdapter.ObjectToHashtable(attachment);
            ContextPerRequest.GetCurrentSession().Save("attachment", obj);

            ContextPerRequest.GetCurrentSession().Flush();

            // The generated identifier is read back from the same hashtable that was saved and
            // flushed.
            attachment.Id = (int) obj["Id"];
            return attachment;
        }

        private Attachment Update(Attachment attachment)
        {
            // Only an active row (State 0) can be updated.
            var objects = ContextPerRequest.GetCurrentSession().CreateCriteria("attachment")
                .Add(Restrictions.Eq("Id", attachment.Id))
                .Add(Restrictions.Eq("State", 0))
                .List<Hashtable>().ToList();
            if (objects.Count == 0)
            {
                throw new FileNotFoundException();
            }
            var obj = _hashTableAdapter.ObjectToHashtable(attachment);
            // Copies each key produced by ObjectToHashtable onto the loaded row, so the stored row
            // takes the new model's values for those keys and keeps any others.
            foreach (var key in obj.Keys)
            {
                objects[0][key] = obj[key];
            }

            ContextPerRequest.GetCurrentSession().Save("attachment", objects[0]);

            ContextPerRequest.GetCurrentSession().Flush();

            return attachment;
        }
    }
}
