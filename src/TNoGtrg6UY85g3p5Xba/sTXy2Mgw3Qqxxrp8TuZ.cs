namespace TNoGtrg6UY85g3p5Xba
{
    // The lost-string lookup of another build (used by App.Scopes.ScopeCatalog only). Its numbers are those of
    // Localization.StringResources less 288: App.Scopes' 5770, 5946, 5984 are ScopeDefaults' 0x17AA, 0x185A, 0x1880
    // (same scope, same two claims, same gaps of 176 and 38 bytes between them).
    internal static class sTXy2Mgw3Qqxxrp8TuZ
    {
        internal static string dKpZJNxyLy(int id) => Localization.StringResources.GetString2(id + 288);
    }
}
