namespace Resources
{
    // Texts of the account pages (App_GlobalResources/Resource.resx in the original site), written from
    // the older copy of the same messages (CydeTia.Core.resources.Messages, AccountController_*).
    public static class Resource
    {
        public const string LogoutSuccessResponse = "Logout success.";
        public const string LoginFailureRequired = "Username and password are required.";
        public const string LoginFailureUserNotExisted = "User name does not exist.";
        public const string LoginFailureIncorrectPassword = "The specified password is not correct.";
        public const string CreateLoginFailureAlreadyInUse = "Already create login info before.";
        public const string CreateLoginFailureRequired = "Username and password are required.";
        public const string CreateLoginFailurePasswordTooShort = "Password must be at least 6 characters.";
        public const string CreateLoginFailureUnableToCreate = "Error when save user.";
        // Separator of the validation messages joined in one reply
        public const string CommaSeparateString = ", ";
        // Id the admin UI sends for a user that is not created yet
        public const string NoneIdentity = "0";
        // Capabilities of an editable feature layer (gen-A adapter)
        public const string FeatureServiceCapabilities = "Create,Delete,Query,Update,Uploads,Editing";

        // ArcGIS "tileInfo" of a cached map service: the Web Mercator tiling scheme (256 px tiles, levels 0-19)
        public static string tileinfo
        {
            get
            {
                var lods = new System.Text.StringBuilder();
                for (int level = 0; level < 20; level++)
                {
                    double factor = System.Math.Pow(2, level);
                    lods.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                        "{0}{{\"level\":{1},\"resolution\":{2:R},\"scale\":{3:R}}}",
                        level == 0 ? "" : ",", level, 156543.03392800014 / factor, 591657527.591555 / factor);
                }
                return "{\"rows\":256,\"cols\":256,\"dpi\":96,\"format\":\"PNG\",\"compressionQuality\":0," +
                       "\"origin\":{\"x\":-20037508.342787,\"y\":20037508.342787}," +
                       "\"spatialReference\":{\"wkid\":102100,\"latestWkid\":3857},\"lods\":[" + lods + "]}";
            }
        }
    }
}
