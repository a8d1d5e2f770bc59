namespace App.Errors
{
    // Admin JSON reply of GET /License/GetLicenseInfo: { LicenseInfo }.
    public class ResultEnvelope<TLicenseInfo>
    {
        public ResultEnvelope(TLicenseInfo licenseInfo)
        {
            LicenseInfo = licenseInfo;
        }

        public TLicenseInfo LicenseInfo { get; }
    }
}
