namespace CydeTia.Helpers.GeometryHandler
{
    // A geometry handler as HandlerHelper hands it out (older service layer): ESRI JSON model -> NetTopologySuite.
    internal interface IGeometryHandler
    {
        NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry);
    }
}
