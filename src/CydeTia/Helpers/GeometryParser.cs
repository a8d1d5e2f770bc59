using CydeTia.Models;

namespace CydeTia.Helpers
{
    // The geometry parameter of a request read into the ESRI JSON models, under the older services' names.
    internal static class GeometryParser
    {
        internal static GeometryBase ParseGeometry(string geometryType, string geometry)
        {
            return App.Geometry.GeometryFactory.ParseGeometry(geometryType, geometry);
        }

        internal static GeometryBase GetGeometryBase(string geometryType, string geometry)
        {
            return App.Geometry.GeometryFactory.ParseGeometry(geometryType, geometry);
        }
    }
}
