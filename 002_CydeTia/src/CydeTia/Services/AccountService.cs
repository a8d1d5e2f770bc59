/*
 * Manages application user accounts for an admin screen: it lists users with their role and
 * service claims, creates, updates and deletes them, checks Azure AD credentials, and lists the
 * configured services. The constructor takes the EF context and the user manager from the current
 * request's OWIN context, so an instance can only be built while an HTTP request is active. A
 * user's role and permitted services are kept as two claims, "role" and "ClaimTypeServices". The
 * services claim is a comma-separated list of ints, written by _servicesToString and read back by
 * StringToServices. Azure AD users also get a local password derived from their user name, while
 * ValidateAzureUserAsync checks their real credentials against Azure.
 */
using CydeTia.IdentityServer;
using CydeTia.Models;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace CydeTia.Services
{
    class AccountService
    {
        private CSContext _context;
        private ApplicationUserManager _userManager;
        private SettingService _settingService = new SettingService();

        public AccountService()
        {
            var owinContext = HttpContext.Current.GetOwinContext();
            _context = owinContext.Get<CSContext>();
            _userManager = owinContext.GetUserManager<ApplicationUserManager>();
        }

        internal List<UserViewModel> Users()
        {
            // ToList loads every user before projecting, so the claim lookups run on loaded
            // entities. Password is set to empty, so the stored hash is not copied into the view
            // model.
            return _context.Users.ToList().Select(u => new UserViewModel() {
                Id = u.Id,
                UserName = u.UserName,
                Password = string.Empty,
                Role = u.Claims.Where(c => c.ClaimType == "role").FirstOrDefault().ClaimValue,
                Services = StringToServices(u.Claims.Where(c => c.ClaimType == "ClaimTypeServices").FirstOrDefault()?.ClaimValue),
                IsAzureAD = u.IsAzureAD
            }).ToList();
        }

        internal void DeleteUser(string id)
        {
            // Compares the target id with the signed-in user's id, which stops an admin from
            // deleting the account they are using.
            var currentUserId = HttpContext.Current.User.Identity.GetUserId();
            if (id == currentUserId)
            {
                throw new CustomException("You can't delete yourself account");
            }
            // Single throws when no user has this id.
            var user = _context.Users.Single(u => u.Id == id);
            _context.Users.Remove(user);
            _context.SaveChanges();
        }

        internal async Task<UserViewModel> InsertUserAsync(UserViewModel user)
        {
            var identityUser = new ApplicationUser { UserName = user.UserName, IsAzureAD = user.IsAzureAD };
            var password = user.Password;
            if (user.IsAzureAD)
            {
                password = user.UserName.ToLower().Replace("@", GlobalPrivateConstant.EncryptKey);
            }
            IdentityResult result = await _userManager.CreateAsync(identityUser, password);
            if (result.Succeeded)
            {
                // Reloads the user by name to get the stored entity with its generated Id before
                // claims are attached to it.
                var createdUser = await _userManager.FindByNameAsync(user.UserName);
                createdUser.Claims.Add(new IdentityUserClaim() { UserId = createdUser.Id, ClaimType = "role", ClaimValue = user.Role });
                createdUser.Claims.Add(new IdentityUserClaim() { UserId = createdUser.Id, ClaimType = "ClaimTypeServices", ClaimValue = _servicesToString(user.Services) });
                _context.SaveChanges();
                user.Id = createdUser.Id;
            }
            else
            {
                // Identity errors are joined with <br/> so they show as separate lines in HTML.
                throw new CustomException($"Can't create user: {string.Join("<br/>", result.Errors)}");
            }

            return user;
        }

        internal async Task<bool> ValidateAzureUserAsync(string userName, string password)
        {
            try
            {
                var azureAdSetting = new AzureAdSetting();
                azureAdSetting.Tenant = _settingService.Get("Tenant");
                azureAdSetting.AppId = _settingService.Get("AppId");
                string aadInstance = "https://graph.windows.net";
                string authority = string.Format(CultureInfo.InvariantCulture, "https://login.microsoftonline.com/{0}", azureAdSetting.Tenant);

                var authContext = new AuthenticationContext(authority);
                // Clearing the token cache means the user name and password are checked against
                // Azure each time, not answered from a cached token.
                authContext.TokenCache.Clear();

                // The token is not used; reaching the return means the credentials were accepted,
                // and any failure goes to the catch block.
                AuthenticationResult token = await authContext.AcquireTokenAsync(aadInstance, azureAdSetting.AppId, new UserPasswordCredential(userName, password));

                return true;
            }
            catch (Exception ex)
            {

                if (ex is AdalServiceException)
                {
                    var adlEx = (AdalServiceException)ex;
                    // Maps the first Azure service error code to a readable CustomException. Other
                    // codes and other exception types are rethrown.
                    switch (adlEx.ServiceErrorCodes[0])
                    {
                        case "70002":
                            throw new CustomException("Invalid Azure password");
                        case "70001":
                            throw new CustomException("Application was not found, please update it in Azure AD Settings");
                        case "90002":
                            throw new CustomException("Tenant was not found, please update it in Azure AD Settings");
                        case "50055":
                            throw new CustomException("Need change Azure password before login");
                        default:
                            throw ex;
                    }
                }
                else
                {
                    throw ex;
                }
            }
        }

        string _servicesToString(List<int> services)
        {
            if (services == null)
            {
                // A null list is stored as an empty string, which StringToServices reads back as
                // an empty list.
                return "";
            }
            return String.Join(",", services);
        }

        public static List<int> StringToServices(string strService)
        {
            if (string.IsNullOrEmpty(strService)) { return new List<int>(); }
            // "1,4,7" becomes [1, 4, 7]; int.Parse throws if any entry is not a number.
            return strService.Split(',').Select(s => int.Parse(s)).ToList();
        }

        internal async Task<UserViewModel> UpdateUserAsync(UserViewModel user)
        {
            var identityUser = await _userManager.FindByNameAsync(user.UserName);
            // Re-hashes only when a non-empty password differs from the stored hash and the user
            // is not from Azure AD. An empty password, as Users returns, leaves the current
            // password in place.
            if(!string.IsNullOrEmpty(user.Password) && user.Password != identityUser.PasswordHash && !identityUser.IsAzureAD)
            {
                var newHashPassword = _userManager.PasswordHasher.HashPassword(user.Password);
                await new UserStore<IdentityUser>().SetPasswordHashAsync(identityUser, newHashPassword);
            }
            // Single expects exactly one claim of each type, as InsertUserAsync creates them.
            identityUser.Claims.Where(c => c.ClaimType == "role").Single().ClaimValue = user.Role;
            identityUser.Claims.Where(c => c.ClaimType == "ClaimTypeServices").Single().ClaimValue = _servicesToString(user.Services);
            await _userManager.UpdateAsync(identityUser);
            return user;
        }

        internal List<ServiceViewModel> ListServices()
        {
            // Builds the list from the host configuration's service entries, sorted by FolderId.
            var result = Singleton.GetHostConfig().ServiceConfigs.OrderBy(s=>s.FolderId)
                .Select(s => new ServiceViewModel() {
                    FolderName = s.Folder,
                    Id = s.Id,
                    Name = s.Name,
                    ServiceType = s.ServiceType
                }).ToList();

            return result;
        }
    }
}
