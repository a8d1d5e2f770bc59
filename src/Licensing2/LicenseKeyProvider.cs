using System;
using System.ComponentModel;
using CydeTia.Models.AdminViewModels;

namespace Licensing2
{
    // The component licence provider named on [LicenseProvider] (LicenseManager.Validate in the static constructors).
    // It grants a licence for the edition that LicenseGate decided for this install (Basic until a gate decided otherwise,
    // and Basic with no valid licence); a context that asks for a higher edition (its saved key) is refused.
    public class LicenseKeyProvider : LicenseProvider
    {
        // Set by Licensing3.LicenseGate each time it decides the edition of this install.
        internal static VersionType DecidedVersionType;

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            VersionType installed = DecidedVersionType;
            VersionType wanted = VersionType.Basic;
            string savedKey = context?.GetSavedLicenseKey(type, null);
            if (!string.IsNullOrEmpty(savedKey) && !Enum.TryParse(savedKey, out wanted))
                wanted = VersionType.Enterprise;
            if (Rank(wanted) > Rank(installed))
            {
                if (allowExceptions)
                    throw new LicenseException(type, instance, "The " + installed + " edition does not license " + type.FullName + " for " + wanted + ".");
                return null;
            }
            return new EditionLicense(installed);
        }

        private static int Rank(VersionType versionType)
        {
            switch (versionType)
            {
                case VersionType.Enterprise: return 3;
                case VersionType.Trial: return 2;
                case VersionType.Pro: return 1;
                default: return 0;
            }
        }

        private sealed class EditionLicense : License
        {
            private readonly VersionType versionType;
            public EditionLicense(VersionType versionType) { this.versionType = versionType; }
            public override string LicenseKey => versionType.ToString();
            public override void Dispose() { }
        }
    }
}

namespace LicensingSupport
{
    public class GmlLicenseProvider : Licensing2.LicenseKeyProvider { }
    public class HostLicenseProvider : Licensing2.LicenseKeyProvider { }
}

namespace Licensing
{
    public class AppLicenseProvider : Licensing2.LicenseKeyProvider { }
}

public class RuntimeLicenseProvider : Licensing2.LicenseKeyProvider { }

public class LicenseProviderType : Licensing2.LicenseKeyProvider { }
