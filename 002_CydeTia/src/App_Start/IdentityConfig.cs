/*
 * Wires ASP.NET Identity to the CSContext Entity Framework context and supplies an OWIN
 * bearer-token provider. ApplicationUserManager.Create takes the CSContext already stored in the
 * OWIN context. ApplicationSignInManager.Create then takes that user manager and the OWIN
 * authentication manager from the same context, so the user manager must be available there first.
 * ApplicationUser adds an IsAzureAD flag to the Identity user. URLTokenProvider supplies a bearer
 * token when none was found, reading it from a form field and then from the query string under
 * CommonData.ValueProviderAccessTokenKey.
 */
using CydeTia.Models;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;
using System.Threading.Tasks;
using System.Security.Claims;
using System;
using System.Web;
using System.Collections.Specialized;
using CydeTia.Models.AccountViewModels;

namespace CydeTia.IdentityServer
{
    public class ApplicationUserStore : UserStore<ApplicationUser>
    {
        public ApplicationUserStore(CSContext context)
            : base(context)
        {
        }
    }

    // Configure the application user manager used in this application. UserManager is defined in ASP.NET Identity and is used by the application.
    public class ApplicationUserManager : UserManager<ApplicationUser>
    {
        public ApplicationUserManager(IUserStore<ApplicationUser> store)
            : base(store)
        {
        }

        public static ApplicationUserManager Create(IdentityFactoryOptions<ApplicationUserManager> options, IOwinContext context)
        {
            // The CSContext must already have been stored in this OWIN context under its type. The
            // options argument is not used.
            CSContext dbContext = context.Get<CSContext>();
            var manager = new ApplicationUserManager(new UserStore<ApplicationUser>(dbContext));
            return manager;
        }
    }

    // Configure the application sign-in manager which is used in this application.
    public class ApplicationSignInManager : SignInManager<ApplicationUser, string>
    {
        public ApplicationSignInManager(ApplicationUserManager userManager, IAuthenticationManager authenticationManager)
            : base(userManager, authenticationManager)
        {
        }

        /// <summary>
        /// Resolves the user manager from the same OWIN context, so one must be available there
        /// when this runs.
        /// </summary>
        public static ApplicationSignInManager Create(IdentityFactoryOptions<ApplicationSignInManager> options, IOwinContext context) => new ApplicationSignInManager(context.GetUserManager<ApplicationUserManager>(), context.Authentication);
    }

    // Add profile data for application users by adding properties to the ApplicationUser class
    public class ApplicationUser : IdentityUser
    {
        /// <summary>
        /// Stored in the non-nullable IsAzureAD column of AspNetUsers, which the AddColumnIsAzureAD
        /// migration adds.
        /// </summary>
        public bool IsAzureAD { get; set; }
    }

    public class URLTokenProvider : IOAuthBearerAuthenticationProvider
    {
        public async Task RequestToken(OAuthRequestTokenContext context)
        {
            // The bearer handler has already tried the Authorization header, so a token found
            // there is kept and the fallbacks below are skipped.
            if (string.IsNullOrWhiteSpace(context.Token))
            {
                string accessTokenInForm = null;
                var contentType = context.Request.ContentType;
                // StartsWith also accepts parameters such as "; charset=utf-8". Other bodies, JSON
                // for example, are not read as a form and fall through to the query string.
                if (contentType != null && (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase)
                    || contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase)))
                {
                    var form = await context.Request.ReadFormAsync();
                    accessTokenInForm = form[CommonData.ValueProviderAccessTokenKey];
                }

                // A form value takes precedence, and the query string is used only when the form
                // gave nothing. A missing query key leaves Token null.
                if (!String.IsNullOrEmpty(accessTokenInForm))
                {
                    context.Token = accessTokenInForm;
                }
                else if (context.Request.QueryString.HasValue)
                {
                    NameValueCollection nvc = HttpUtility.ParseQueryString(context.Request.QueryString.Value);
                    context.Token = nvc[CommonData.ValueProviderAccessTokenKey];
                }
            }
        }

        /// <summary>
        /// Completes at once without changing the context, so the default challenge behaviour stays
        /// in place.
        /// </summary>
        public Task ApplyChallenge(OAuthChallengeContext context)
        {
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Completes without inspecting the ticket, so the identity is kept as the bearer handler
        /// produced it.
        /// </summary>
        public Task ValidateIdentity(OAuthValidateIdentityContext context)
        {
            return Task.FromResult<object>(null);
        }
    }
}
