namespace CydeTia.Models.RequestModel
{
    // Form of POST cydetia/tokens (ArcGIS generateToken).
    public class TokenRequest
    {
        public string username { get; set; }
        public string password { get; set; }
    }
}
