/*
 * Requests tokens from the application's own token endpoint under CurrentHost, either for an API
 * client by client credentials or for a user by resource owner password. For users flagged as
 * Azure AD, the password is first checked against Azure, and only if that check succeeds is it
 * replaced by a value derived from the lower-cased user name.
 */
using System.Threading.Tasks;
using System.Web;
using CydeTia.IdentityServer;
using IdentityModel.Client;
using Microsoft.AspNet.Identity.Owin;

namespace CydeTia.Services
{
    public class AccessTokenService
    {
        private readonly AccountService _accountService;
        private readonly ApplicationUserManager _userManager;

        /// <summary>
        /// Needs a current HTTP request, because the user manager comes from that request's OWIN
        /// context.
        /// </summary>
        public AccessTokenService() {
            var owinContext = HttpContext.Current.GetOwinContext();
            _userManager = owinContext.GetUserManager<ApplicationUserManager>();
            _accountService = new AccountService();
        }

        public TokenResponse GenerateApiAccessToken(string clientId, string clientSecret) {
            var client = new TokenClient(CommonFunctions.CurrentHost + "/core/token", clientId, clientSecret);
            // Waits on the async call and hands back the response as it is, including any error it
            // carries.
            var result = client.RequestClientCredentialsAsync("cydetia.api").Result;
            return result;
        }

        public async Task<TokenResponse> GenerateUserAcessTokenAsync(string userName, string password) {
            var user = await _userManager.FindByNameAsync(userName);
            var newPassword = password;
            // Unknown users, non-Azure users and users who fail the Azure check all keep the
            // supplied password.
            if (user != null && user.IsAzureAD) {
                try {
                    await _accountService.ValidateAzureUserAsync(userName, password);
                    newPassword = userName.ToLower().Replace("@norvilin.org", ".norvilin");
                }
                catch {
                    // Couldn't validate as Azure user, do nothing
                }
            }
            var client = new TokenClient(CommonFunctions.CurrentHost + "/core/token", "cydetia.webapp", System.Configuration.ConfigurationManager.AppSettings["WebAppClientSecret"]);
            var result = client.RequestResourceOwnerPasswordAsync(userName, newPassword, "cydetia.api").Result;
            return result;
        }
    }
}
