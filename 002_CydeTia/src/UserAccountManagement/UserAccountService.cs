/*
 * Manages application user accounts through ASP.NET Identity and checks Azure AD credentials for
 * the admin area. The constructor takes the database context and user manager from the current
 * request's OWIN context, and every other method works through those two shared objects. A user's
 * role and service list are stored as two claims, "role" and "ClaimTypeServices". The service list
 * is kept as comma-separated ids, written by GetServiceFolderIDText and read back by
 * ParseServiceIds. Credential checks send the user name and password to Azure AD and turn known
 * error codes into named errors.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using App.Errors;
using CydeTia.Configs;
using CydeTia.IdentityServer;
using CydeTia.Models;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using Hosting;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Resources2;
using SettingsAccess;

namespace UserAccountManagement {
    internal partial class UserAccountService
    {
        CSContext _context;

        ApplicationUserManager _userManager;

        SettingsStore _settingsStore;
    
        /// <summary>
        /// Must be constructed during an HTTP request, because it reads HttpContext.Current to
        /// reach the per-request OWIN objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
public UserAccountService()
        {
            _settingsStore = new SettingsStore();

            IOwinContext owinContext = HttpContext.Current.GetOwinContext();

            _context = owinContext.Get<CSContext>();
            
            _userManager = owinContext.GetUserManager<ApplicationUserManager>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal List<UserViewModel> GetUserViewModels()
        {
            // The password hash is put in the Password field, so a model sent back unchanged lets
            // UpdateUserAsync see that the password was not edited.
            return _context.Users.ToList().Select(u => new UserViewModel
            {
                Id = u.Id,

                UserName = u.UserName,
                
                Password = u.PasswordHash,

                Role = u.Claims.FirstOrDefault(c => c.ClaimType == "role")?.ClaimValue,

                Services = ParseServiceIds(u.Claims.FirstOrDefault(c => c.ClaimType == "ClaimTypeServices")?.ClaimValue),

                IsAzureAD = u.IsAzureAD
            }).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal void DeleteUser(string id)
        {
            // Stops the signed-in user from deleting their own account.
            if (id == HttpContext.Current.User.Identity.GetUserId())
            {
                throw new UnsupportedServerException("Admin user cannot be deleted");
            }
            // Single throws if no user has this id, so nothing is removed or saved in that case.
            var user = _context.Users.Single(ob => ob.Id == id);
            _context.Users.Remove(user);

            _context.SaveChanges();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal async Task<UserViewModel> CreateUserAsync(UserViewModel user)
        {
            var userToInsert = new ApplicationUser()
            {
                UserName = user.UserName,
                IsAzureAD = user.IsAzureAD
            };

            var passwordText = user.Password;

            if (user.IsAzureAD)
            {
                passwordText = user.UserName.ToLower().Replace("@", ResourceStrings.SharedText);
            }

            IdentityResult result = await _userManager.CreateAsync(userToInsert, passwordText);
            if (result.Succeeded)
            {
                // The user is loaded again by name to get the stored entity and its generated Id,
                // which the claims need.
                var dbUser = await _userManager.FindByNameAsync(user.UserName);

                dbUser.Claims.Add(new IdentityUserClaim
                {
                    UserId = dbUser.Id,
                    ClaimType = "role",
                    ClaimValue = user.Role
                });

                dbUser.Claims.Add(new IdentityUserClaim
                {
                    UserId = dbUser.Id,
                    ClaimType = "ClaimTypeServices",
                    ClaimValue = GetServiceFolderIDText(user.Services)
                });

                _context.SaveChanges();

                user.Id = dbUser.Id;

                return user;
            }
            // The Identity error messages are joined with no separator between them.
            throw new UnsupportedServerException("Creating user failed." + string.Join("", result.Errors));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal async Task<UserViewModel> UpdateUserAsync(UserViewModel user)
        {
            var dbUser = await _userManager.FindByNameAsync(user.UserName);

            // A password equal to the stored hash means it was not edited, so no new hash is made.
            // Azure AD users keep their derived password.
            if (user.Password != dbUser.PasswordHash && !dbUser.IsAzureAD)
            {
                string hashedNewPassword = _userManager.PasswordHasher.HashPassword(user.Password);
                UserStore<IdentityUser> store = new UserStore<IdentityUser>();
                await store.SetPasswordHashAsync(dbUser, hashedNewPassword);
            }

            // Single requires exactly one claim of each type, as CreateUserAsync writes. A user
            // missing the claim makes this throw.
            dbUser.Claims.Single(c => c.ClaimType == "role").ClaimValue = user.Role;

            dbUser.Claims.Single(c => c.ClaimType == "ClaimTypeServices").ClaimValue = GetServiceFolderIDText(user.Services);
            

            await _userManager.UpdateAsync(dbUser);

            return user;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
private string GetServiceFolderIDText(List<int> services)
        {
            if (services == null)
            {
                return "";
            }
            return String.Join(",", services);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public static List<int> ParseServiceIds(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return new List<int>();
            }
            // "3,7" gives [3, 7]. int.Parse throws on any piece that is not a number, including
            // the empty piece in "3,,7".
            return text.Split(',').Select(s => int.Parse(s)).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal async Task<bool> ValidateCredentialsAsync(string userName, string password)
        {
            try
            {
                AzureAdSetting azureAdSetting = new AzureAdSetting();

                azureAdSetting.Tenant = _settingsStore.GetSetting(TenantSettingKey);

                azureAdSetting.AppId = _settingsStore.GetSetting(AppIdSettingKey);

                // The authority URL is built by placing the tenant into the CloudInstanceUrl
                // format string.
                AuthenticationContext authenticationContext = new AuthenticationContext(string.Format(CultureInfo.InvariantCulture, CloudInstanceUrl, azureAdSetting.Tenant));

                // Clearing the cache means a token already held cannot stand in for the password
                // check, so each call asks Azure AD again.
                authenticationContext.TokenCache.Clear();

                UserCredential uc = new UserPasswordCredential(userName, password);

                await authenticationContext.AcquireTokenAsync(GraphResourceId, azureAdSetting.AppId, uc);
            }
            catch (AdalServiceException ex)
            {
                // Only the first service error code decides which named error is thrown. Codes not
                // listed here are rethrown.
                switch (ex.ServiceErrorCodes[0])
                {
                    case AADSTS50079:
                        throw new UnsupportedServerException("Error:UserRequireMultifactorAuthentication");
                    case AADSTS70002:
                        throw new UnsupportedServerException("Error:InvalidUsernameOrPassword");
                    case AADSTS50126:
                        throw new UnsupportedServerException("Error:UserNotFoundException");
                    case AADSTS50034:
                        throw new UnsupportedServerException("Error:UserNotFoundException");
                    default:
                        throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
internal List<ServiceViewModel> GetServiceViewModels()
        {
            // Services are ordered by folder id before being mapped to view models.
            return HostConfigLoader.GetHostConfig().ServiceConfigs.OrderBy(s => s.FolderId).Select(s => new ServiceViewModel() { FolderName = s.Folder, Id = s.Id, Name = s.Name, ServiceType = s.ServiceType }).ToList();
        }
    }
}
