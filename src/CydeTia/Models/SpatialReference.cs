namespace CydeTia.Models
{
    // ArcGIS JSON "spatialReference".
    public abstract class SpatialReference
    {
    }
}
