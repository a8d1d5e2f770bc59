namespace UserAccountManagement
{
    // The other part of UserAccountService: the names its Azure AD sign-in (ValidateCredentialsAsync) uses.
    internal partial class UserAccountService
    {
        // Setting keys, as the admin screen stores them (AdminController.UpdateAzureAdSetting).
        private const string TenantSettingKey = "Tenant";
        private const string AppIdSettingKey = "AppId";

        // Authority of the tenant ({0} = tenant) and the resource a password sign-in asks a token for.
        private const string CloudInstanceUrl = "https://login.microsoftonline.com/{0}";
        private const string GraphResourceId = "https://graph.windows.net";

        // AdalServiceException.ServiceErrorCodes holds the numbers of the AADSTSnnnnn errors.
        private const string AADSTS50079 = "50079";
        private const string AADSTS70002 = "70002";
        private const string AADSTS50126 = "50126";
        private const string AADSTS50034 = "50034";
    }
}
