using System.Collections;
using CydeTia.Configs;
using CydeTia.Models;
using GeometryConversion;

namespace App.Identify
{
    // One result of an identify or find on a layer, from a row of the layer (column -> value, the geometry column
    // holding a NetTopologySuite geometry in 102100): the layer, its display field and value, the other columns as
    // attributes and, when asked, the geometry as ESRI JSON (GeoJSON when the format is geojson).
    internal static class IdentifyResultFactory
    {
        // NHibernate's key for the entity name in rows of dynamic (map) entities.
        private const string EntityNameKey = "$type$";

        internal static IdentifyResult BuildIdentifyResult(Hashtable row, LayerConfig layer, bool returnGeometry, string format)
        {
            var result = new IdentifyResult
            {
                layerId = layer.UIId,
                layerName = layer.Name,
                displayFieldName = layer.DisplayField,
                geometryType = layer.GeometryType
            };

            var geometry = row[layer.GeoField] as NetTopologySuite.Geometries.Geometry;
            if (returnGeometry && geometry != null)
            {
                bool asGeoJson = format != null && format.ToLower() == "geojson";
                result.geometry = GeometryTypeHelper.GetConverterForNtsGeometry(geometry).FromGeometry(geometry, null, false, null, asGeoJson);
            }

            row.Remove(layer.GeoField);
            row.Remove(EntityNameKey);
            if (!string.IsNullOrEmpty(layer.DisplayField) && row[layer.DisplayField] != null)
            {
                result.value = row[layer.DisplayField].ToString();
            }
            result.attributes = row;
            return result;
        }
    }
}
