/*
 * Supplies a structural equality test for JSON tokens, with the signature of the equality delegate
 * that the token map and set take.
 */
namespace JTokenComparison
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Compare two token
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class JTokenComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static JTokenComparer()
        {
            LicenseManager.Validate(typeof(JTokenComparer));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public static bool AreEqual(JToken first, JToken second)
        {
            // DeepEquals compares token type and content recursively rather than references, so
            // two separately parsed equal documents match.
            return (JToken.DeepEquals(first, second));
        }
    }
}
