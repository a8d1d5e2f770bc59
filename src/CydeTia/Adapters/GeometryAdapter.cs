using CydeTia.Models;
using GeometryConversion;
using OSGeo.OSR;

namespace CydeTia.Adapters
{
    // The geometry conversions of the older service layer (QueryService, FeatureHelper) under their names there:
    // a geometry of a layer row to ESRI JSON / GeoJSON, and a request's geometry parameter to the ESRI JSON models.
    internal static class GeometryAdapter
    {
        internal static ReturnGeometry ParseGeometryData(NetTopologySuite.Geometries.Geometry geometry, int? geometryPrecision, bool asGeoJson, CoordinateTransformation transformation, bool toGeographic)
        {
            return GeometryTypeHelper.GetConverterForNtsGeometry(geometry)
                .FromGeometry(geometry, transformation, toGeographic, geometryPrecision, asGeoJson);
        }

        internal static GeometryBase ParseGeometryString(string geometryType, string geometry)
        {
            return App.Geometry.GeometryFactory.ParseGeometry(geometryType, geometry);
        }
    }
}
