namespace CydeTia.arcgisHelpers.OpenGis.Sf
{
    // ArcGIS JSON "timeInfo" of a map service (no time extent is published).
    public class TimeInfo
    {
    }
}
