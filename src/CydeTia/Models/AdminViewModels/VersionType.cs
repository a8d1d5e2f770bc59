namespace CydeTia.Models.AdminViewModels
{
    // The editions that LicenseGate decides between (Basic when no valid licence is loaded).
    public enum VersionType
    {
        Basic,
        Pro,
        Trial,
        Enterprise
    }
}
