/*
 * Converts single polygons between the forms the layer handles: OGR geometries, NetTopologySuite
 * geometries, the ring-based return models (Polygon or JsonPolygon), Microsoft.Spatial
 * geographies, and drawings on a Graphics. Every path runs through the inherited ring helpers.
 * ExtractRings reads rings out, optionally transforming them. BuildPolygon or CreatePolygon
 * rebuilds a shape from rings. So projection is always applied ring by ring through that one
 * helper.
 */
using System.Drawing;
using CydeTia.Models;
using Microsoft.Spatial;
using OSGeo.OSR;

namespace DbSpatialConverters
{
    // The polygon converter of the older (001) layer: the one GeometryCore.Mapping.GeometryTypeMapper hands out for
    // single polygons, beside Spatial.Converters.Polygons.PolygonGeometryConverter (multi-polygons) on the same
    // polygon helpers (GeometryCore.Conversion.GeometryConverter). The newer layer's twin is
    // CydeTia.Admin.Tools.Export.Implementations.PolygonAdapter.
    internal class DbGeometryConverter : GeometryCore.Conversion.GeometryConverter, GeometryModel.GeometryTransformer
    {
        public GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // The OGR geometry crosses into NetTopologySuite as WKT text, so no OGR object is kept
            // past this call.
            geometry.ExportToWkt(out string wkt);
            var shape = new NetTopologySuite.IO.WKTReader().Read(wkt);
            // An invalid or empty shape yields null rather than a polygon, so callers must handle
            // a null result.
            if (!shape.IsValid || shape.IsEmpty)
            {
                return null;
            }
            return CreatePolygon(ExtractRings(shape, null, false));
        }

        public NetTopologySuite.Geometries.Geometry ToGeometry(GeometryBase geoms, int srid, CoordinateTransformation postTransform = null, bool transform = false)
        {
            // The cast requires a CydeTia.Models.Polygon; any other GeometryBase throws
            // InvalidCastException.
            var polygon = BuildPolygon(((CydeTia.Models.Polygon)geoms).rings, srid);
            // When postTransform is null, ReprojectGeometry hands back this same polygon, already
            // carrying srid from BuildPolygon.
            return ReprojectGeometry(polygon, srid, postTransform, transform);
        }

        public ReturnGeometry ToReturnGeometry(NetTopologySuite.Geometries.Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel = null, bool isJson = false)
        {
            var rings = ExtractRings(feature, sr, transform, zoomLevel);
            // Both return models carry the same rings; isJson only picks the type.
            if (isJson)
                return new JsonPolygon(rings);
            return new CydeTia.Models.Polygon { rings = rings };
        }

        // On a 256x256 tile of the given zoom whose north-west corner is at pixel (minX, minY).
        public void DrawGeometry(SymbolInfo symbolInfo, int zoomLevel, int minX, int minY, NetTopologySuite.Geometries.Geometry feature, ref Graphics image)
        {
            GetFillPens(symbolInfo, out Pen pen, out SolidBrush brush);
            RenderPolygon(zoomLevel, minX, minY, feature, image, brush, pen);
        }

        public void RenderGeometry(SymbolInfo symbolInfo, NetTopologySuite.Geometries.Geometry feature, GeometryCore.MapRenderer viewExtent, ref Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform)
        {
            // symbolInfo must be a SimpleFillSymbolInfo, or the cast throws.
            var fillSymbol = (SimpleFillSymbolInfo)symbolInfo;
            DrawGeometry(image, feature, viewExtent, fillSymbol.BrushPen, fillSymbol.EdgesPen, preTransform, postTransform);
        }

        public Geography ToSpatialGeography(NetTopologySuite.Geometries.Geometry feature, CoordinateTransformation transformation)
        {
            // The rings are always extracted with toGeographic set to true before the geography is
            // built.
            return BuildGeography(ExtractRings(feature, transformation, true, null), SpatialType.Polygon);
        }

        public NetTopologySuite.Geometries.Geometry ReprojectGeometry(NetTopologySuite.Geometries.Geometry feature, int srid, CoordinateTransformation transformation, bool toGeographic)
        {
            // Without a transformation the input instance is returned untouched, and its SRID is
            // not changed.
            if (transformation == null)
                return feature;

            return BuildPolygon(ExtractRings(feature, transformation, toGeographic, null), srid);
        }
    }
}
