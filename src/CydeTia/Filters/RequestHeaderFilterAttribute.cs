namespace CydeTia.Filters
{
    // [RequestHeaderFilter] on the ArcGIS REST catalog/info/token actions: the response carries
    // "Access-Control-Allow-Origin: *" so that web map clients of other origins can read it.
    // Joined to the project's own CydeTia.Helpers.AllowCrossSiteJsonAttribute, which does exactly that.
    internal class RequestHeaderFilterAttribute : CydeTia.Helpers.AllowCrossSiteJsonAttribute
    {
    }
}
