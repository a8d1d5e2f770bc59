/*
 * Shared string keys for OData path and data source settings, with a license check on first type
 * initialization.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DynamicEdmModelCreation
{
    [LicenseProvider(typeof(global::Licensing2.LicenseKeyProvider))]
    public static class Constants
    {
        public const string CustomODataPath = "CustomODataPath";
        public const string ODataDataSource = "ODataDataSource";
        public const string LayerDataSource = "layers";

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Constants()
        {
            // Constant reads are compiled into callers, so they never trigger this check.
            LicenseManager.Validate(typeof(Constants));
        }
    }
}
