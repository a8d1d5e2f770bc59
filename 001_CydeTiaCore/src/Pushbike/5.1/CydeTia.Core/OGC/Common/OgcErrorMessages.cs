/*
 * Builds the localized required-parameter error message by putting the parameter name into a
 * resource format string, after a license check on first use of the class.
 */
using Licensing2;
using Localization;

namespace GeospatialServices.Ogc.Common
{
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    public class OgcErrorMessages
    {
        public static string RequiredParameter(string parameter)
        {
            return string.Format(StringResources.RequiredParameter_Msg, parameter);
        }

        static OgcErrorMessages()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(OgcErrorMessages));
        }
    }
}
