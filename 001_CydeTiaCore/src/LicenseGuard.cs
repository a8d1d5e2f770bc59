/*
 * Validates the license when LicenseGuard is first accessed, so that access fails with an
 * exception unless a valid license is granted.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Licensing2;

namespace Licensing
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal static class LicenseGuard
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LicenseGuard()
        {
            LicenseManager.Validate(typeof(LicenseGuard));
        }

    }
}
