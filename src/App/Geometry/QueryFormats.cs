namespace App.Geometry
{
    // Values of the f parameter of a layer query (compared with the lower-cased request.f).
    internal static class QueryFormats
    {
        internal const string JSON = "json";
        internal const string geoJSON = "geojson";
    }
}
