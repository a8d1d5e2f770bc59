namespace CydeTia.Models.CydeTiaViewModels
{
    // The older licence service's (CydeTia.Services.LicenseService) internal names.
    internal static class ConstInternal
    {
        // Setting that holds the name of the uploaded licence file (LicenseService.UploadLicense sets it, as LicenseGate does).
        internal const string NMG_LICENSE = GlobalConstant.LicenseFileName;

        // Folder of the licence file under the site folder: UploadLicense saves it in the site folder itself.
        internal const string NMGHome = "";

        // Column of a Connection record that marks the default (PostGIS) connection.
        internal const string LAYER_POSTGIS_DEFAULT = "IsDefault";
    }
}
