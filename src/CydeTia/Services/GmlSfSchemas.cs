namespace CydeTia.Services
{
    // The GML 2.1.2 geometry property types that the older WfsService's DescribeFeatureType gives a layer's shape.
    public static class GmlSfSchemas
    {
        public const string PointPropertyType = "PointPropertyType";
        public const string LineStringPropertyType = "LineStringPropertyType";
        public const string PolygonPropertyType = "PolygonPropertyType";
        public const string MultiPolygonPropertyType = "MultiPolygonPropertyType";
    }
}
