/*
 * MVC authorization filter that admits only authenticated users whose single "role" claim is Admin
 * or EditFeatures. AuthorizeCore stores its decision in HttpContext.Items. OnAuthorization reads
 * it back after the base check and sets a 401 result when the decision was false.
 */
using CydeTia.Models.AccountViewModels;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Mvc;

namespace CydeTia.Helpers
{
    public class EditAuthorizeAttribute : AuthorizeAttribute
    {
        bool IsEditRole = true;

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            bool result = base.AuthorizeCore(httpContext);
            bool IsEditRole = true;

            ClaimsPrincipal p = (ClaimsPrincipal)Thread.CurrentPrincipal;
            // SingleOrDefault throws if the principal carries more than one "role" claim. With
            // none, claim is null and the user is refused.
            var claim = p.Claims.Where(c => c.Type == "role").Select(c => c.Value).SingleOrDefault();

            if (result)
            {
                if (claim == Role.Admin.ToString() || claim == Role.EditFeatures.ToString())
                {
                    IsEditRole = true;
                }
                else
                {
                    IsEditRole = false;
                }
            }
            else
            {
                IsEditRole = false;
            }

            httpContext.Items["EditAuthorize.IsEditRole"] = IsEditRole;
            return IsEditRole;
        }

        public override void OnAuthorization(AuthorizationContext filterContext)
        {
            base.OnAuthorization(filterContext);

            // If AuthorizeCore never ran, the key is absent and the default of true leaves the
            // base result unchanged.
            if (!((filterContext.HttpContext.Items["EditAuthorize.IsEditRole"] as bool?) ?? true))
            {
                filterContext.Result = new HttpUnauthorizedResult();
            }
        }
    }
}
