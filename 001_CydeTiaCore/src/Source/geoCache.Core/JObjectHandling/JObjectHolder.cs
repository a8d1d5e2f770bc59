namespace JObjectHandling
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Holds a json object
    /// </summary>
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class JObjectHolder
    {
        private JObject json;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static JObjectHolder()
        {
            // Once-per-type license check. A failure makes every use of this type throw.
            LicenseManager.Validate(typeof(JObjectHolder));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="json"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public JObjectHolder(JObject json)
        {
            // The object is stored by reference, not copied.
            this.json = json;
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Flush()
        {
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool Contains(JToken token)
        {
            // The held json is not consulted. The answer is false for every token.
            return (false);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Reset()
        {
        }

    }

}
