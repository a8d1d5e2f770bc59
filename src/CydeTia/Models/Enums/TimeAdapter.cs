using System;

namespace CydeTia.Models.Enums
{
    // The time conversion of the older QueryService: its time parameter holds ArcGIS times, milliseconds since 1970 UTC.
    internal static class TimeAdapter
    {
        internal static DateTime UnixTimeStampToDateTime(double milliseconds)
        {
            return App.Time.UnixTimeConverter.FromUnixMilliseconds(milliseconds);
        }
    }
}
