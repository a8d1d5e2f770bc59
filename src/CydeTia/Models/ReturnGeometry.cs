namespace CydeTia.Models
{
    // Any geometry the REST layer returns (ArcGIS JSON geometries and their GeoJSON twins).
    public interface ReturnGeometry
    {
    }
}
