/*
 * Restricts MVC actions to users who pass the base authorization check and whose "role" claim
 * equals the name of Role.Admin. AuthorizeCore stores its verdict in HttpContext.Items, and
 * OnAuthorization reads it back after the base check to replace the result with 401.
 */
using Licensing2;
using System;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using System.Security.Claims;
using CydeTia.Models.AccountViewModels;
using System.Threading;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class AdminAuthorizeAttribute : AuthorizeAttribute
    {
        bool isAdmin = true;

        static AdminAuthorizeAttribute()
        {
            LicenseManager.Validate(typeof(AdminAuthorizeAttribute));
        }

        protected override bool AuthorizeCore(System.Web.HttpContextBase httpContext)
        {
            bool isAuthorized = base.AuthorizeCore(httpContext);
            bool isAdmin;
            // SingleOrDefault yields null when there is no role claim and throws when there are
            // several; the claims come from Thread.CurrentPrincipal, not from httpContext.User.
            string role = (Thread.CurrentPrincipal as ClaimsPrincipal).Claims
                .Where(c => c.Type == "role")
                .Select(c => c.Value).SingleOrDefault();
            if (isAuthorized && role == Role.Admin.ToString())
            {
                isAdmin = true;
            }
            else
            {
                isAdmin = false;
            }

            // Keyed by the attribute type so OnAuthorization can find the verdict for this
            // request.
            httpContext.Items[typeof(AdminAuthorizeAttribute)] = isAdmin;
            return isAdmin;
        }

        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            base.OnAuthorization(filterContext);
            // Matches only a stored boxed false; if no entry was stored, the lookup gives null and
            // the result is left as it is.
            if (false.Equals(filterContext.HttpContext.Items[typeof(AdminAuthorizeAttribute)]))
            {
                filterContext.Result = new HttpUnauthorizedResult();
            }
        }
    }
}
