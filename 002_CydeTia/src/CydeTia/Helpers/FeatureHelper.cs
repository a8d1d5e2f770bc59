/*
 * Converts query result rows, held as hashtables, into Feature objects by splitting the geometry
 * column out from the attributes. The request-aware ToFeature simplifies, reprojects and formats
 * the geometry according to the query parameters, while the other overload only formats it as JSON
 * or GeoJSON. Both remove the geometry key from the given hashtable and reuse that same hashtable
 * as the attributes.
 */
using System.Collections;
using CydeTia.Configs;
using CydeTia.Models;

namespace CydeTia.Helpers
{
    class FeatureHelper
    {
        internal Feature ToFeature(Hashtable hashTableItem, CommonQueryParrameter request, LayerConfig layer)
        {
            Feature ff = new Feature();
            // A row without the geometry field yields a feature with null geometry and all columns
            // as attributes.
            if (hashTableItem.ContainsKey(layer.GeoField))
            {
                ff.geometry = _getGeometry(request, layer, (NetTopologySuite.Geometries.Geometry)hashTableItem[layer.GeoField]);

                // geometry field is returned separately, not as an attribute
                hashTableItem.Remove(layer.GeoField);
            }
            ff.attributes = hashTableItem;
            return ff;
        }
        private ReturnGeometry _getGeometry(CommonQueryParrameter request, LayerConfig layer, NetTopologySuite.Geometries.Geometry dbGeom)
        {
            // simplify db geom according to maxAllowableOffset first
            if (request.maxAllowableOffset != null && request.maxAllowableOffset > 0)
            {
                dbGeom = NetTopologySuite.Simplify.TopologyPreservingSimplifier.Simplify(dbGeom, (double)request.maxAllowableOffset);
            }

            // No geometry is returned when it was not requested or when distinct values are asked
            // for.
            if (request.returnGeometry && !request.returnDistinctValues)
            {
                // process project
                OSGeo.OSR.CoordinateTransformation trans = null;
                bool isGeoCS = false;
                // An outSR of 0 or 102100 leaves trans null, so coordinates are not transformed.
                if (request.outSR != 0 && request.outSR != 102100)
                {
                    if (!Singleton.SRs.ContainsKey(request.outSR))
                        throw new CustomException("Request Spatial Reference is not supported!");

                    var wkt = Singleton.SRs[request.outSR];

                    trans = SpatialReferenceHelper.BuildTrans("PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Mercator_Auxiliary_Sphere\"],PARAMETER[\"False_Easting\",0.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",0.0],PARAMETER[\"Standard_Parallel_1\",0.0],PARAMETER[\"Auxiliary_Sphere_Type\",0.0],UNIT[\"Meter\",1.0]]", wkt);
                    // The target counts as geographic only when its WKT begins with GEOGCS[.
                    isGeoCS = wkt.IndexOf("GEOGCS[") == 0;
                }

                // transform to output geojson based on f
                bool isJson = (request.f?.ToLower()) == "geojson";

                return Adapters.GeometryAdapter.ParseGeometryData(dbGeom, request.geometryPrecision, isJson, trans, isGeoCS);
            }
            return null;

        }
        internal Feature ToFeature(Hashtable hashtable, LayerConfig layer, bool isGeoJson)
        {

            Feature ff = new Feature();
            var geo = (NetTopologySuite.Geometries.Geometry)hashtable[layer.GeoField];
            ff.geometry = Adapters.GeometryAdapter.ParseGeometryData(geo, null, isGeoJson, null, false);

            // geometry field is returned separately, not as an attribute
            hashtable.Remove(layer.GeoField);
            // Also drops the $type$ entry so it does not appear among the attributes.
            hashtable.Remove("$type$");
            ff.attributes = hashtable;
            return ff;
        }
    }
}
