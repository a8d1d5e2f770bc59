// Stand-in for the outside licensing library LicenseValidation.LicenseValidator (not served).
// It always refuses: no licence is ever valid, there is no trial and no expiry date, so LicenseGate decides Basic.
// It does compute the real hardware id of this machine, which the licence info reports.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace LicenseValidation
{
    public static class LicenseValidator
    {
        public static void LoadLicense(string licensePath)
        {
            // The file is read, but no licence file is accepted by this stand-in.
            File.ReadAllBytes(licensePath);
        }

        public static bool IsLicenseValid() => false;
        public static bool IsTrial() => false;
        public static int GetCurrentEvaluationDay() => 0;
        public static int GetTotalEvaluationDays() => 0;
        public static int GetLicenseType() => 0;
        public static bool HasExpiration() => false;
        public static DateTime? GetExpirationDate() => null;

        public static string GetHardwareId()
        {
            string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : null;
            if (string.IsNullOrEmpty(source))
                source = string.Join("", NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()).OrderBy(a => a)) + Environment.MachineName;
            using (var sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(source));
                return string.Join("-", Enumerable.Range(0, 4).Select(i => BitConverter.ToString(hash, i * 2, 2).Replace("-", "")));
            }
        }
    }
}

namespace LicenseApi
{
    // The same licensing library under the names the older licence service (CydeTia.Services.LicenseService) calls it by.
    // Everything goes to LicenseValidator, so it refuses in the same way.
    public static class NMGLicense
    {
        public static void LoadFromFile(string licensePath) => LicenseValidation.LicenseValidator.LoadLicense(licensePath);
        public static bool IsRegistered() => LicenseValidation.LicenseValidator.IsLicenseValid();
        public static bool IsTrail() => LicenseValidation.LicenseValidator.IsTrial();
        public static int GetRemainedTrialDay() => LicenseValidation.LicenseValidator.GetCurrentEvaluationDay();
        public static int TrialLimit() => LicenseValidation.LicenseValidator.GetTotalEvaluationDays();
        public static int GetLicenseType() => LicenseValidation.LicenseValidator.GetLicenseType();
        public static string GetComputerId() => LicenseValidation.LicenseValidator.GetHardwareId();
        public static bool IsExpried() => LicenseValidation.LicenseValidator.HasExpiration();
        public static System.DateTime? GetExpiredDate() => LicenseValidation.LicenseValidator.GetExpirationDate();
    }
}
