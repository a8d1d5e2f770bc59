/*
 * Substitutes one argument into a format string fetched from the string resources, and validates a
 * license once, in the static constructor, before the class can be used.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ResourceHelpers
{
    [LicenseProvider(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class MessageFormatter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string FormatMessage(string a)
        {
            return string.Format(global::Localization.StringResources.GetString2(11286), a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessageFormatter()
        {
            global::App.Startup2.NoOpHelper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MessageFormatter()
        {
            // If validation fails, LicenseException escapes the type initializer, so every later
            // use of the class fails too.
            LicenseManager.Validate(typeof(MessageFormatter));
        }
    }
}
