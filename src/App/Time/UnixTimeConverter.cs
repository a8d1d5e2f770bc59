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

        // The query's time parameter, also in milliseconds.
        internal static DateTime FromUnixTimestamp(double milliseconds)
        {
            return FromUnixMilliseconds(milliseconds);
        }
    }
}
