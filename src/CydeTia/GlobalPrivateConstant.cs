namespace CydeTia
{
    public static class GlobalPrivateConstant
    {
        // Key of the AES encryption of stored connection passwords, also used to derive Azure AD users'
        // local passwords. Same value as Resources2.ResourceStrings.SharedText (the other code line's name).
        public const string EncryptKey = Resources2.ResourceStrings.SharedText;
    }
}
