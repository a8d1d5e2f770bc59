namespace JTokenHashing
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Hash a token; every token gets the same hash
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class JTokenHasher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static JTokenHasher()
        {
            LicenseManager.Validate(typeof(JTokenHasher));
        }

        /// <summary>
        /// Hash a token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public static int ComputeHash(JToken token)
        {
            // The token argument is ignored. The result depends only on this constant, so it stays
            // the same across calls, processes and runs.
            return (196129536);
        }
    }
}
