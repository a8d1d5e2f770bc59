using System.Collections;
using System.Linq;
using App.Geometry;
using CydeTia.Configs;
using CydeTia.Models;
using GeometryConversion;
using Hosting;
using NetTopologySuite.Simplify;
using OSGeo.OSR;

namespace FeatureMapping
{
    // Turns a row of a layer (a Hashtable of column -> value, the geometry column holding a NetTopologySuite
    // geometry in 102100) into an ArcGIS REST feature: the geometry as ESRI JSON (f=kmz too: the KML document converts
    // it), simplified, projected and rounded as the query asks, and the other columns as attributes.
    // (The same job as CydeTia.Helpers.FeatureHelper of the older service layer, on the geometry adapters.)
    internal class FeatureBuilder
    {
        // NHibernate's key for the entity name in rows of dynamic (map) entities.
        private const string EntityNameKey = "$type$";

        internal Feature ToFeature(Hashtable row, QueryParameters request, LayerConfig layer)
        {
            return ToFeature(row, request, layer, false);
        }

        internal Feature ToFeature(Hashtable row, QueryRelatedParameters request, LayerConfig layer)
        {
            return ToFeature(row, request, layer, false);
        }

        // One feature with its geometry as stored (ESRI JSON, 102100); removeNullFields leaves out empty attributes.
        internal Feature CreateFeature(Hashtable attributes, LayerConfig layer, bool removeNullFields)
        {
            var feature = new Feature();
            var geometry = attributes[layer.GeoField] as NetTopologySuite.Geometries.Geometry;
            if (geometry != null)
            {
                feature.geometry = GeometryTypeHelper.GetConverterForNtsGeometry(geometry).FromGeometry(geometry, null, false, null, false);
            }
            attributes.Remove(layer.GeoField);
            attributes.Remove(EntityNameKey);
            if (removeNullFields)
            {
                foreach (var key in attributes.Keys.Cast<object>().ToList())
                {
                    if (attributes[key] == null)
                        attributes.Remove(key);
                }
            }
            feature.attributes = attributes;
            return feature;
        }

        private Feature ToFeature(Hashtable row, CommonQueryParrameter request, LayerConfig layer, bool asGeoJson)
        {
            var feature = new Feature();
            if (row.ContainsKey(layer.GeoField))
            {
                var geometry = row[layer.GeoField] as NetTopologySuite.Geometries.Geometry;
                if (geometry != null)
                {
                    feature.geometry = ToReturnGeometry(geometry, request, asGeoJson);
                }
                // the geometry is returned apart, not as an attribute
                row.Remove(layer.GeoField);
            }
            row.Remove(EntityNameKey);
            feature.attributes = row;
            return feature;
        }

        private ReturnGeometry ToReturnGeometry(NetTopologySuite.Geometries.Geometry geometry, CommonQueryParrameter request, bool asGeoJson)
        {
            if (!request.returnGeometry || request.returnDistinctValues)
            {
                return null;
            }

            if (request.maxAllowableOffset.HasValue && request.maxAllowableOffset.Value > 0)
            {
                geometry = TopologyPreservingSimplifier.Simplify(geometry, request.maxAllowableOffset.Value);
            }

            CoordinateTransformation transformation = null;
            bool toGeographic = false;
            if (request.outSR != 0 && request.outSR != 102100)
            {
                string wkt = HostConfigLoader.LayerNames()[request.outSR];
                transformation = CoordinateTransformFactory.CreateTransform("EPSG:3857", wkt);
                toGeographic = wkt.StartsWith("GEOGCS[");
            }

            return GeometryTypeHelper.GetConverterForNtsGeometry(geometry)
                .FromGeometry(geometry, transformation, toGeographic, request.geometryPrecision, asGeoJson);
        }
    }
}
