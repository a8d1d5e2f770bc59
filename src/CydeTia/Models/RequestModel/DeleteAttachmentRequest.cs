namespace CydeTia.Models.RequestModel
{
    // Form of ArcGIS deleteAttachments: comma-separated attachment ids.
    public class DeleteAttachmentRequest
    {
        public string attachmentIds { get; set; }
    }
}
