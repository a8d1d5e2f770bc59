/*
 * Allows requests only while a setting read through SettingService is false or missing, so setting
 * it to true denies access. Denied users who are signed in get a 403 error; anonymous users get
 * the base 401 handling.
 */
using CydeTia.Core.resources;
using Licensing2;
using Localization;
using System;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class CatalogAuthorize : AuthorizeAttribute
    {
        static CatalogAuthorize()
        {
            LicenseManager.Validate(typeof(CatalogAuthorize));
        }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            // Starts as "False" so a lookup that fails in the tolerated way leaves access allowed.
            string currentState = $"{false}";
            try
            {
                currentState = new CydeTia.Services.SettingService().Get(StringTable.fCwWsYg3uJ(451018));
            }
            catch (CustomException ex)
            {
                // Only a CustomException with this one message is swallowed; any other is thrown
                // again.
                if (ex.Message != StringTable.fCwWsYg3uJ(35914))
                    throw ex;
            }
            if (String.IsNullOrEmpty(currentState))
                currentState = $"{false}";
            // Boolean.Parse accepts "True" or "False" in any case and throws FormatException on
            // other text; for example, "True" returns false and denies access.
            return !Boolean.Parse(currentState);
        }

        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            if (filterContext.HttpContext.User.Identity.IsAuthenticated)
                throw new HttpException(403, Messages.CatalogAuthorize_HandleUnauthorizedRequest_Catalog_was_disable_);
            base.HandleUnauthorizedRequest(filterContext);
        }
    }
}
