/*
 * Manages application user accounts through the database context and identity user manager taken
 * from the current request: listing, creating, updating and deleting users, and checking
 * credentials either locally or against Azure AD. Each user's role and service access are kept as
 * two claims, "Role" and "Services". The "Services" claim holds a comma-separated list of integer
 * ids, which ServicesToString writes and StringToServices reads back. Users() puts the stored
 * password hash in the Password field, and UpdateUserAsync compares the incoming Password with
 * that hash to tell whether a new password was entered.
 */
using CydeTia.Configs;
using CydeTia.Core.Models;
using CydeTia.Models;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using CydeTia.IdentityServer;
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
    public class AccountService
    {
        private readonly CSContext _context;
        private readonly SettingService _settngSvc;
        private readonly ApplicationUserManager _userManager;

        /// <summary>
        /// Both the context and the user manager come from the current request's OWIN environment,
        /// so this service can only be built while HttpContext.Current is set.
        /// </summary>
        public AccountService()
        {
            _settngSvc = new SettingService();
            var owin = HttpContext.Current.GetOwinContext();
            _context = owin.Get<CSContext>();
            _userManager = owin.GetUserManager<ApplicationUserManager>();
        }

        public List<UserViewModel> Users()
        {
            // ToList() loads all users first, so the claim lookups and StringToServices run in
            // memory. A user without a claim gets a null Role or an empty Services list.
            return _context.Users.ToList().Select(u => new UserViewModel()
            {
                Id = u.Id,
                UserName = u.UserName,
                Password = u.PasswordHash,
                Role = u.Claims.FirstOrDefault(c => c.ClaimType == "Role")?.ClaimValue,
                Services = StringToServices(u.Claims.FirstOrDefault(c => c.ClaimType == "Services")?.ClaimValue),
                IsAzureAD = u.IsAzureAD
            }).ToList();
        }

        public void DeleteUser(string id)
        {
            // Signed-in users cannot delete their own account.
            if (id == HttpContext.Current.User.Identity.GetUserId())
            {
                throw new CustomException("Permission denied");
            }
            // Single throws if no user has this id.
            var rmUser = _context.Users.Single(u => u.Id == id);
            _context.Users.Remove(rmUser);
            _context.SaveChanges();
        }

        public string GetUserName(string id)
        {
            return _context.Users.Single(u => u.Id == id).UserName;
        }

        public async Task<UserViewModel> InsertUserAsync(UserViewModel user)
        {
            var newUser = new ApplicationUser()
            {
                UserName = user.UserName,
                IsAzureAD = user.IsAzureAD
            };


            var pass = user.Password;
            if (user.IsAzureAD)
            {
                pass = user.UserName.ToLower().Replace("@", "#");
            }

            var result = await _userManager.CreateAsync(newUser, pass);
            if (result.Succeeded)
            {
                // Re-reads the created user by name to get its generated Id before attaching the
                // two claims.
                var dbUser = await _userManager.FindByNameAsync(user.UserName);

                dbUser.Claims.Add(new Microsoft.AspNet.Identity.EntityFramework.IdentityUserClaim()
                {
                    UserId = dbUser.Id,
                    ClaimType = "Role",
                    ClaimValue = user.Role
                });
                dbUser.Claims.Add(new Microsoft.AspNet.Identity.EntityFramework.IdentityUserClaim()
                {
                    UserId = dbUser.Id,
                    ClaimType = "Services",
                    ClaimValue = ServicesToString(user.Services)
                });

                // The claims go in a second save, after CreateAsync has already stored the user.
                _context.SaveChanges();

                user.Id = dbUser.Id;

                return user;
            }
            else
            {
                // All identity errors are joined into one comma-separated message.
                throw new CustomException("Error when add user, " + string.Join(",", result.Errors));
            }
        }

        public async Task<bool> ValidateAzureUserAsync(string userName, string password)
        {
            try
            {
                // Tenant and app id are read from stored settings on every call.
                var appKeyId = new AzureAdSetting()
                {
                    Tenant = _settngSvc.Get("AzureAD_Tenant"),
                    AppId = _settngSvc.Get("AzureAD_AppId")
                };

                string resource = "https://graph.windows.net";
                string authority = String.Format(CultureInfo.InvariantCulture,
                   "https://login.windows.net/{0}", appKeyId.Tenant);

                var _authContext = new AuthenticationContext(authority);
                // Clearing the token cache makes AcquireTokenAsync check the given credentials
                // with the authority instead of returning a cached token.
                _authContext.TokenCache.Clear();

                // Success is signalled only by the absence of an exception; the token itself is
                // discarded.
                var authResult = await _authContext.AcquireTokenAsync(resource, appKeyId.AppId, new UserPasswordCredential(userName, password));
                return true;
            }
            catch (AdalServiceException ex)
            {
                // Only the first service error code is inspected. Known codes become
                // CustomException messages, and any other code rethrows the original exception
                // with its stack.
                switch (ex.ServiceErrorCodes[0])
                {
                    case "AADSTS65001":
                        throw new CustomException("User or administrator has not consented to use the application with ID");
                    case "AADSTS50058":
                        throw new CustomException("Silent sign in failed");
                    case "AADSTS90056":
                        throw new CustomException("Authorization with username and password is not supported for MSA tenant");
                    case "AADSTS90096":
                        throw new CustomException("MSA users cannot sign into this org until they're invited via B2B");
                    default:
                        throw;
                }
            }
        }

        private string ServicesToString(List<int> services)
        {
            if (services == null)
            {
                // A null list is stored as an empty string, which StringToServices reads back as
                // an empty list; e.g. [3, 7] is stored as "3,7".
                return string.Empty;
            }
            else
            {
                return string.Join(",", services);
            }
        }

        public static List<int> StringToServices(string strService)
        {
            if (string.IsNullOrEmpty(strService))
            {
                return new List<int>();
            }

            // int.Parse throws on any piece that is not a number, including the empty piece left
            // by a trailing comma.
            return strService.Split(',').Select(int.Parse).ToList();
        }

        public async Task<UserViewModel> UpdateUserAsync(UserViewModel user)
        {
            var dbUser = await _userManager.FindByNameAsync(user.UserName);
            // A Password equal to the stored hash means the value from Users() came back
            // unchanged, so only a different value is hashed. Azure AD users never have their
            // password changed here.
            if (user.Password != dbUser.PasswordHash && !dbUser.IsAzureAD)
            {
                var passwordHash = _userManager.PasswordHasher.HashPassword(user.Password);
                // This only sets the hash on dbUser; the UpdateAsync call below is what saves it.
                await new UserStore<IdentityUser>().SetPasswordHashAsync(dbUser, passwordHash);
            }
            // Single throws if either claim is missing or appears more than once.
            dbUser.Claims.Single(c => c.ClaimType == "Role").ClaimValue = user.Role;
            dbUser.Claims.Single(c => c.ClaimType == "Services").ClaimValue = ServicesToString(user.Services);
            await _userManager.UpdateAsync(dbUser);
            return user;
        }

        public List<ServiceViewModel> ListServices()
        {
            return Singleton.GetHostConfig().ServiceConfigs
                .OrderBy(s => s.FolderId)
                .Select(s => new ServiceViewModel()
                {
                    FolderName = s.Folder,
                    Id = s.Id,
                    Name = s.Name,
                    ServiceType = s.ServiceType
                }).ToList();
        }

        public ApplicationUser Find(string userName, string password)
        {
            // Returns null when the user name or password does not match.
            return _userManager.Find(userName, password);
        }
    }
}
