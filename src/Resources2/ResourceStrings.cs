namespace Resources2
{
    public static class ResourceStrings
    {
        // Key of the AES encryption of stored connection passwords (Connection.GetDecryptedPassword),
        // also used to derive Azure AD users' local passwords.
        public const string SharedText = "CydeTia-shared-text";
    }
}
