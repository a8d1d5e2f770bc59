namespace CydeTia.Services
{
    // The older service layer's name for the shared secret (Resources2.ResourceStrings.SharedText).
    internal static class GlobalPrivateConstant
    {
        internal const string EncryptKey = Resources2.ResourceStrings.SharedText;
    }
}
