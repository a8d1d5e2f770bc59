namespace App.Geometry
{
    // Values of the f parameter of a layer query (compared with the lower-cased request.f). The query answers the second
    // one with a KMZ (KmlExportService.BuildKmlDocument), as the older QueryService does for "kmz" at the same places.
    internal static class QueryFormats
    {
        internal const string JSON = "json";
        /// <summary>
        /// Must stay lower-case, or it can never equal the lower-cased request.f.
        /// </summary>
        internal const string KMZ = "kmz";
    }
}
