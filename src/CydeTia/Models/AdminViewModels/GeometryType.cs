namespace CydeTia.Models.AdminViewModels
{
    // Geometry kind of a layer; names match the geometry type names of the data (LineString counts as Polyline).
    public enum GeometryType
    {
        Point,
        Polyline,
        Polygon,
        MultiPolygon
    }
}
