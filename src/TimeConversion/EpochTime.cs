using System;

namespace TimeConversion
{
    // Unix epoch times of the older service layer: ArcGIS times in milliseconds in, layer time extents in seconds out.
    internal static class EpochTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        internal static DateTime FromUnixMilliseconds(double milliseconds)
        {
            return Epoch.AddMilliseconds(milliseconds);
        }

        // The time as given (callers pass UTC times) in whole seconds since 1970-01-01.
        internal static long ToUnixSeconds(DateTime time)
        {
            return (long)(time - Epoch).TotalSeconds;
        }
    }
}
