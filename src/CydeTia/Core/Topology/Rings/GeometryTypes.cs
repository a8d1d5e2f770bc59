namespace CydeTia.Core.Topology.Rings
{
    // The GeoJSON/TopoJSON geometry type names ("type" member) that the TopoJSON encoder switches on.
    public static class GeometryTypes
    {
        public const string Point = "Point";
        public const string MultiPoint = "MultiPoint";
        public const string LineString = "LineString";
        public const string MultiLineString = "MultiLineString";
        public const string Polygon = "Polygon";
        public const string MultiPolygon = "MultiPolygon";
        public const string GeometryCollection = "GeometryCollection";
    }
}
