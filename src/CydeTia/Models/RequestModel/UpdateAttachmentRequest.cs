using System.Web;

namespace CydeTia.Models.RequestModel
{
    // Multipart form of ArcGIS updateAttachment.
    public class UpdateAttachmentRequest
    {
        public int attachmentId { get; set; }
        public HttpPostedFileBase attachment { get; set; }
    }
}
