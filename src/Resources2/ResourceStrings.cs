namespace Resources2
{
    // Resource strings of the main line: SharedText is the shared secret of EncryptHelper (connection passwords) and of
    // the Azure AD password scheme (UserAccountService). Its literal is lost; the older model's passphrase literal is used.
    internal static class ResourceStrings
    {
        internal const string SharedText = "<AES_PASSPHRASE>";
    }
}
