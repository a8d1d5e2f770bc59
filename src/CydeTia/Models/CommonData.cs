namespace CydeTia.Models
{
    public static class CommonData
    {
        // The form or query-string field that carries an access token, as ArcGIS REST clients send it with the token
        // from /cydetia/tokens ({ token, expires }).
        public const string ValueProviderAccessTokenKey = "token";
    }
}
