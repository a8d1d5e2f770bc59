/*
 * Converts multi-part line geometries between OGR, WKT, NetTopologySuite and the application's
 * Polyline model, and draws them. Each member LineString of a MultiLineString is drawn separately
 * with the single pen from GetEdgePen, so all parts share one symbol. OGR and WKT input is checked
 * by SpatialConverter, exported to GeoJSON and deserialized into a GDALMultiLine, whose coordinate
 * lists become the Polyline paths, one path per member line. For outbound results,
 * ToReturnGeometry extracts coordinates first and transforms them afterwards, the reverse of the
 * order used in LineGeometryConverter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Spatial;
using System.Runtime.CompilerServices;
using CydeTia.Helpers;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using GeometryModel;
using Licensing2;
using Microsoft.Spatial;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using OSGeo.OGR;
using OSGeo.OSR;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using PolylineInterop;
using SpatialInterop;

namespace Spatial.Converters.MultiLines
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    /// <summary>
    /// This class provides the translation between application models and other spatial data libraries.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class MultiLineGeometryConverter : PolylineConverter, GeometryTransformer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static MultiLineGeometryConverter()
        {
            // Validation runs once for the type, before any instance or static member of this
            // class is used, and a failure makes every later use of the type throw.
            LicenseManager.Validate(typeof(MultiLineGeometryConverter));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawGeometry(SymbolInfo symbolInfo, int width, int height, int srid, Geometry feature, ref System.Drawing.Graphics image)
        {
            System.Drawing.Pen BrushPen;
            GetEdgePen(symbolInfo, out BrushPen);
            // The feature must be a MultiLineString, and each member is cast again to LineString
            // before drawing.
            foreach (var geo in ((MultiLineString)feature).Geometries)
            {
                var linestring = (LineString)geo;
                this.DrawLineString(width, height, srid, linestring, image, BrushPen);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderGeometry(SymbolInfo symbolInfo, IGeometry multilinestring, global::GeometryCore.MapRenderer viewExtent, ref System.Drawing.Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform)
        {
            System.Drawing.Pen BrushPen;
            GetEdgePen(symbolInfo, out BrushPen);
            // Each member is projected and drawn on its own with the same pen and transforms, so
            // gaps between parts are never joined.
            foreach (var geo in ((MultiLineString)multilinestring).Geometries)
            {
                var linestring = (LineString)geo;
                this.DrawProjectedLine(linestring, viewExtent, image, BrushPen, preTransform, postTransform);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReturnGeometry ToReturnGeometry(Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel = null, bool isJson = false)
        {
            // Extraction comes first, at the requested zoom level, and the nested lists are then
            // transformed in place through ref. With a null sr the coordinates stay as extracted.
            List<List<List<double>>> coordinates = ExtractMultiLineCoordinates(feature, zoomLevel);
            if (sr != null)
            {
                SpatialReferenceHelper.Transform(ref coordinates, sr, transform);
            }
            // Unlike the single-line JSON form, this one keeps every path.
            if (isJson)
                return new JsonMultiLineString(coordinates);
            return new Polyline { paths = coordinates };
            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Geography ToSpatialGeography(Geometry feature, CoordinateTransformation transformation)
        {
            // Uses the inherited ReprojectGeometry with the feature's own SRID and transform
            // forced to true, then extracts without a zoom level.
            feature = ReprojectGeometry(feature, feature.SRID, transformation, true);
            List<List<List<double>>> coordinates = ExtractMultiLineCoordinates(feature, null);
            return ToGeography(ref coordinates);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromWkt6(string geometry)
        {
            var wktInfo = SpatialConverter.FromWkt(geometry);
            if (!wktInfo.IsValid)
            {
                return null;
            }
            var wktGeometry = OSGeo.OGR.Geometry.CreateFromWkt(geometry);
            var geoJson = wktGeometry.ExportToJson(null);
            if (string.IsNullOrEmpty(geoJson))
            {
                return null;
            }

            Polyline polyLine = new Polyline();
            // Example: a GeoJSON MultiLineString with coordinates [[[0,0],[1,0]],[[2,2],[3,3]]]
            // becomes a Polyline with two paths of two points each.
            var gdalMultiLine = JsonConvert.DeserializeObject<GDALMultiLine>(geoJson);
            polyLine.paths = gdalMultiLine.coordinates;
            return polyLine;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // Returns null when SpatialConverter reports the geometry as invalid or the GeoJSON
            // export is empty, and only otherwise deserializes the JSON.
            var dbGeometry = SpatialConverter.FromOgrGeometry(geometry);
            if (!dbGeometry.IsValid)
            {
                return null;
            }
            var geoJson = geometry.ExportToJson(null);
            if (string.IsNullOrEmpty(geoJson))
            {
                return null;
            }

            Polyline polyLine = new Polyline();
            var gdalMultiLine = JsonConvert.DeserializeObject<GDALMultiLine>(geoJson);
            polyLine.paths = gdalMultiLine.coordinates;
            return polyLine;
        }
    }
}
