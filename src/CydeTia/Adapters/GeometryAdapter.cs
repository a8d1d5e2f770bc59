using CydeTia.Models;
using GeometryConversion;
using OSGeo.OSR;

namespace CydeTia.Adapters
{
    // The geometry conversion of the older service layer (QueryService, FeatureHelper) under its name there:
    // a geometry of a layer row to ESRI JSON / GeoJSON.
    internal static class GeometryAdapter
    {
        internal static ReturnGeometry ParseGeometryData(NetTopologySuite.Geometries.Geometry geometry, int? geometryPrecision, bool asGeoJson, CoordinateTransformation transformation, bool toGeographic)
        {
            return GeometryTypeHelper.GetConverterForNtsGeometry(geometry)
                .FromGeometry(geometry, transformation, toGeographic, geometryPrecision, asGeoJson);
        }
    }
}
