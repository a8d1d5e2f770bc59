namespace CydeTia.Models
{
    public static class CommonData
    {
        // Name of the form or query-string value that carries the bearer token (ArcGIS clients send ?token=...).
        public const string ValueProviderAccessTokenKey = "token";
    }
}
