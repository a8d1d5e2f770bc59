using System;

namespace App.Time
{
    // ArcGIS REST times (the time parameter, date attributes of edits) are milliseconds since 1970-01-01 UTC.
    internal static class UnixTimeConverter
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        internal static DateTime FromUnixMilliseconds(double milliseconds)
        {
            return Epoch.AddMilliseconds(milliseconds);
        }

        // The time as given (callers pass UTC times) in whole seconds since 1970-01-01 (the layer time extents).
        internal static long ToUnixSeconds(DateTime time)
        {
            return (long)(time - Epoch).TotalSeconds;
        }
    }
}
