namespace FeatureConversion
{
    // Output formats of a layer query in the older QueryService (values of the f parameter).
    internal static class FormatTypes
    {
        internal const string json = "json";
        internal const string geoJson = "geojson";
        internal const string csv = "csv";
        internal const string shape = "shape";
        internal const string pbf = "pbf";
    }
}
