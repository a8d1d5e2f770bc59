namespace CydeTia.Models.RequestModel
{
    // Query parameters of the KML export.
    public class GenerateKmlRequest
    {
        public string docName { get; set; }
    }
}
