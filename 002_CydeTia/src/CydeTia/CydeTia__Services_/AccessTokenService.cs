/*
 * Requests OAuth tokens for scope api1 from this host's own /connect/token endpoint, using either
 * the client-credentials grant or the password grant. The constructor reads the user manager from
 * the current OWIN request, so an instance can only be built during an HTTP request. The password
 * path uses that manager to detect Azure AD accounts.
 */
using IdentityModel.Client;
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using Microsoft.Owin;
using CydeTia.IdentityServer;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.AspNet.Identity;
using System.Security.Cryptography;
using CydeTia.Models.AdminViewModels;
using CydeTia.Configs;
using System.Web.Configuration;
using System.Web;

namespace CydeTia.Services
{
    class AccessTokenService
    {
        private ApplicationUserManager _userManager;
        private AccountService _accountService;
        public AccessTokenService()
        {
            var ctx = HttpContext.Current.GetOwinContext();
            _userManager = ctx.GetUserManager<ApplicationUserManager>();
            _accountService = new AccountService();
        }

        internal TokenResponse GenerateAPIAccessToken(string clientId, string clientSecret)
        {
            var tokenClient = new TokenClient(new System.Net.Http.HttpClient(), new TokenClientOptions { Address = CommonFunctions.CurrentHost + "/connect/token", ClientId = clientId, ClientSecret = clientSecret, ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader });
            // Blocks the calling thread until the token response arrives.
            var apiAccessToken = tokenClient.RequestClientCredentialsTokenAsync("api1").Result;
            return apiAccessToken;
        }

        internal async Task<TokenResponse> GenerateUserAcessTokenAsync(string userName, string password)
        {
            ApplicationUser user = await _userManager.FindByNameAsync(userName);
            var realPassword = password;
            // For Azure AD users the password is first checked against Azure. If that succeeds,
            // the grant sends a value derived from the lowercased user name instead. If the check
            // throws, the exception is swallowed and the caller's password is sent unchanged.
            if (user != null && user.IsAzureAD)
            {
                try
                {
                    await _accountService.ValidateAzureUserAsync(userName, password);
                    realPassword = userName.ToLower().Replace("@", GlobalPrivateConstant.EncryptKey);
                }
                catch { }
            }

            // Password grants always use the fixed client carbon, whose secret comes from the
            // CarbonClientSecret app setting.
            var tokenClient = new TokenClient(new System.Net.Http.HttpClient(), new TokenClientOptions { Address = CommonFunctions.CurrentHost + "/connect/token", ClientId = "carbon", ClientSecret = WebConfigurationManager.AppSettings["CarbonClientSecret"], ClientCredentialStyle = ClientCredentialStyle.AuthorizationHeader });
            var apiAccessToken = await tokenClient.RequestPasswordTokenAsync(userName, realPassword, "api1");
            return apiAccessToken;
        }

    }
}
