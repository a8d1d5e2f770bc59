/*
 * Serves JSON endpoints for signing in and out, for administering users and for creating the first
 * account. The constructor takes the database context, sign-in manager and user manager from the
 * OWIN context of the current request, so the controller can only be built while a web request is
 * running. Login finds the user by name, checks the password either through UserAccountService
 * (Azure AD accounts) or the local user manager, then replaces any existing sign-in and returns
 * the user's role claim. CheckLogin reports whether no users exist yet, and CreateLogin succeeds
 * only in that state, creating the first user with an Admin role. The user-management actions pass
 * their work to UserAccountService, and an UnsupportedServerException becomes a `{ failure,
 * message }` response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Security.Claims;
using CydeTia.Models;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using CydeTia.IdentityServer;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using System.Threading.Tasks;
using CydeTia.Models.AccountViewModels;
using CydeTia.Models.AdminViewModels;
using Resources;
using CydeTia.Helpers;
using App.Errors;
using EnumDescriptions;
using IdentityAuth;
using UserAccountManagement;

namespace CydeTia.Controllers
{
    [RoutePrefix("Account")]
    public class AccountController : Controller
    {
        CSContext _db;
        private ApplicationSignInManager _signInManager;
        private ApplicationUserManager _userManager;
		IdentityTokenClient _tokenService;
        EnumHelper _enumHelper;
        UserAccountService _userHelper;

        public AccountController()
        {
            _tokenService = new IdentityTokenClient();
            _enumHelper = new EnumHelper();
            _userHelper = new UserAccountService();
            // HttpContext.Current is null outside a request, so constructing the controller
            // elsewhere fails here.
            var _context = System.Web.HttpContext.Current.GetOwinContext();
            this._db = _context.Get<CSContext>();
            this._signInManager = _context.Get<ApplicationSignInManager>();
            this._userManager = _context.GetUserManager<ApplicationUserManager>();

        }

        [Route("Logout")]
        [HttpPost]
        public ActionResult Logout()
        {
            var ctx = System.Web.HttpContext.Current.GetOwinContext();
            var authenticationManager = ctx.Authentication;
            authenticationManager.SignOut();
            return Json(Resource.LogoutSuccessResponse);
        }

        [Route("Login")]
        [HttpPost]
        public async Task<ActionResult> Login(LoginViewModel model)
        {
            // Null or empty credentials are rejected before any user lookup.
            if (string.IsNullOrEmpty(model.UserName) || string.IsNullOrEmpty(model.Password))
                return Json(new { failure = true, message = Resource.LoginFailureRequired });

            var user = _userManager.FindByName(model.UserName);
            
            if (user == null)
            {
                return Json(new { failure = true, message = Resource.LoginFailureUserNotExisted });
            }

            // Azure AD accounts skip the local password check; only an UnsupportedServerException
            // from the validator becomes a failure response, and a normal return lets the user
            // found by name sign in.
            if (user.IsAzureAD)
            {
                try
                {
                    await _userHelper.ValidateCredentialsAsync(model.UserName, model.Password);
                }
                catch (UnsupportedServerException ex)
                {
                    return Json(new { failure = true, message = ex.Message });
                }

                
            }
            else
            {
                // For local accounts, Find returns null when the password does not match, so a
                // non-null user here has passed the check.
                user = _userManager.Find(model.UserName, model.Password);

                // incorrect password
                if (user == null)
                {
                    return Json(new { failure = true, message = Resource.LoginFailureIncorrectPassword });
                }
            }
            // Single throws unless the user has exactly one claim of type "role"; accounts made by
            // CreateLogin get one through AddAdminToClaim.
            var roleClaim = user.Claims.Single(c => c.ClaimType == "role");
            var ctx = System.Web.HttpContext.Current.GetOwinContext();
            var authenticationManager = ctx.Authentication;
            // Signing out first drops any identity already in the cookie, so the new
            // non-persistent sign-in replaces it rather than adding to it.
            authenticationManager.SignOut();
            _signInManager.SignIn(user, isPersistent: false, rememberBrowser: false);
            return Json(new {failure = false, username = model.UserName, role = roleClaim.ClaimValue});
        }

        [Route("GetUsers")]
        [HttpGet]
        [AdminAuthorize]
        public ActionResult GetUsers()
        {
            List<UserViewModel> users = _userHelper.GetUserViewModels();
            List<EnumObject> roles = _enumHelper.GetEnumList<Role>();
            List<ServiceViewModel> services = _userHelper.GetServiceViewModels();
            return Json(new { users = users, roles = roles, services = services } , JsonRequestBehavior.AllowGet);
        }

        [Route("DeleteUser/{id}")]
        [HttpPost]
        [AdminAuthorize]
        public ActionResult DeleteUser(string id)
        {
            try
            {
                _userHelper.DeleteUser(id);
                return Json(new { failure = false });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { failure = true, message = ex.Message });
            }
        }

        [Route("PostUser")]
        [HttpPost]
        [AdminAuthorize]
        public async Task<ActionResult> PostUser(UserViewModel user)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    // An Id that is empty or equal to NoneIdentity marks a new user to create; any
                    // other Id updates an existing user.
                    if (user.Id == Resource.NoneIdentity || string.IsNullOrEmpty(user.Id))
                    {
                        user = await _userHelper.CreateUserAsync(user);
                    }
                    else
                    {
                        user = await _userHelper.UpdateUserAsync(user);
                    }
                    return Json(new { user = user});
                }
                catch (UnsupportedServerException ex)
                {
                    return Json(new { failure = true, message = ex.Message });
                }
            }
            // When validation fails, the error messages of every field are joined with the
            // CommaSeparateString resource into one message.
            return Json(new
            {
                failure = true,
                message = string.Join(Resource.CommaSeparateString, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList())
            });
        
        }



        [Route("CheckLogin")]
        [HttpGet]
        public ActionResult CheckLogin()
        {
            bool isAuthenticated = true;
            bool needCreateNewUser = false;
            // needCreateNewUser is true only while the user table is empty, which is the same
            // condition CreateLogin requires.
            if (_db.Users.Count() == 0)
            {
                needCreateNewUser = true;
            }
            if (!Request.IsAuthenticated )
            {
                isAuthenticated = false;
            }
            return Json(new { isAuthenticated = isAuthenticated , needCreateNewUser = needCreateNewUser}, JsonRequestBehavior.AllowGet);
        }

        [Route("CreateLogin")]
        [HttpPost]
        public ActionResult CreateLogin(LoginViewModel model)
        {
            try
            {
                // Checks run in this order: any existing user rejects the call, then missing
                // fields, then a password shorter than 6 characters (for example "abc12", which
                // has 5).
                if (_db.Users.Count() > 0)
                {
                    throw new UnsupportedServerException(Resource.CreateLoginFailureAlreadyInUse);
                }
                if (string.IsNullOrEmpty(model.UserName) || string.IsNullOrEmpty(model.Password))
                {
                    throw new UnsupportedServerException(Resource.CreateLoginFailureRequired);
                }
                if (model.Password.Length < 6)
                {
                    throw new UnsupportedServerException(Resource.CreateLoginFailurePasswordTooShort);
                }
                ApplicationUser newUser = new ApplicationUser
                {
                    UserName = model.UserName,                   
                };
                // The user manager can still refuse the user or password, in which case the
                // request ends with CreateLoginFailureUnableToCreate.
                var result = _userManager.Create(newUser, model.Password);
                AddAdminToClaim(newUser);
                if (result.Succeeded)
                {
                    // shouldLockout is false, so a failed sign-in here does not count toward
                    // lockout.
                    _signInManager.PasswordSignIn(model.UserName, model.Password, false, shouldLockout: false);
                    return Json(new { failure = false} );
                }
                throw new UnsupportedServerException(Resource.CreateLoginFailureUnableToCreate);
                

            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { failure = true, message = ex.Message });
            }

        }

        /// <summary>
        /// Adds a "role" claim of Admin and a "Service" claim with an empty value to the user's
        /// claim collection, then persists them with SaveChanges on the request's context.
        /// </summary>
        private void AddAdminToClaim(IdentityUser newUser)
        {
            newUser.Claims.Add(new IdentityUserClaim() { UserId = newUser.Id, ClaimType = "role", ClaimValue = Role.Admin.ToString() });
            newUser.Claims.Add(new IdentityUserClaim() { UserId = newUser.Id, ClaimType = "Service", ClaimValue = "" });
            _db.SaveChanges();
        }
    }
}
