/*
 * Converts single line geometries between OGR, WKT, NetTopologySuite and the application's
 * Polyline model, and draws them with System.Drawing. OGR and WKT input is first checked through
 * SpatialConverter, then exported to GeoJSON and deserialized into a GDALLine, whose coordinate
 * list becomes the only path of a new Polyline. Outbound calls reproject the NTS feature with the
 * inherited ReprojectGeometry before reading its coordinates. The drawing methods cast the feature
 * to LineString and stroke it with the pen from GetEdgePen. The static constructor validates the
 * license once for the type, before any member runs.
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
using OSGeo.GDAL;
using OSGeo.OGR;
using OSGeo.OSR;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using PolylineInterop;
using SpatialInterop;

namespace Spatial.Converters.Lines
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    /// <summary>
    /// This class provides the translation between application models and other spatial data libraries.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class LineGeometryConverter : PolylineConverter, GeometryTransformer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LineGeometryConverter()
        {
            // LicenseManager.Validate throws when no valid license is found, and a throw from a
            // static constructor surfaces as a TypeInitializationException on the first use of the
            // class.
            LicenseManager.Validate(typeof(LineGeometryConverter));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            var dbGeometry = SpatialConverter.FromOgrGeometry(geometry);
            // Invalid input yields null rather than an exception, so callers must check the
            // result.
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
            // Example: a GeoJSON LineString with coordinates [[0,0],[1,1]] gives paths
            // [[[0,0],[1,1]]], which is one path of two points.
            var gdalLine = JsonConvert.DeserializeObject<GDALLine>(geoJson);
            polyLine.paths = new List<List<List<double>>>() { gdalLine.coordinates };
            return polyLine;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReturnGeometry ToReturnGeometry(Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel = null, bool isJson = false)
        {
            // Reprojection runs before coordinate extraction, so the extracted coordinates already
            // reflect sr whenever it is applied.
            feature = ReprojectGeometry(feature, width, sr, transform);
            List<List<List<double>>> coordinates = ExtractLineCoordinates(feature, zoomLevel);
            // The JSON form carries only the first path, so coordinates must hold at least one
            // path.
            if (isJson)
                return new JsonLineString(coordinates[0]);
            ReturnGeometry polyline = new Polyline { paths = coordinates };
            return polyline;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawGeometry(SymbolInfo symbolInfo, int width, int height, int srid, Geometry feature, ref System.Drawing.Graphics image)
        {
            System.Drawing.Pen BrushPen;
            GetEdgePen(symbolInfo, out BrushPen);
            // The cast throws InvalidCastException if feature is not a LineString, for example a
            // MultiLineString, which MultiLineGeometryConverter handles.
            var linestring = (LineString)feature;
            this.DrawLineString(width, height, srid, linestring, image, BrushPen);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderGeometry(SymbolInfo symbolInfo, IGeometry feature, global::GeometryCore.MapRenderer viewExtent, ref System.Drawing.Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform)
        {
            System.Drawing.Pen BrushPen;
            GetEdgePen(symbolInfo, out BrushPen);
            var linestring = (LineString)feature;

            this.DrawProjectedLine(linestring, viewExtent, image, BrushPen, preTransform, postTransform);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Geography ToSpatialGeography(Geometry feature, CoordinateTransformation transformation)
        {

            // The feature's own SRID is passed through and transform is forced to true, and
            // extraction gets no zoom level.
            feature = ReprojectGeometry(feature, feature.SRID, transformation, true);
            List<List<List<double>>> coordinates = ExtractLineCoordinates(feature, null);
            return ToGeography(ref coordinates);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromWkt2(string geometry)
        {
            var wktInfo = SpatialConverter.FromWkt(geometry);
            if (!wktInfo.IsValid)
            {
                return null;
            }
            // The WKT is parsed a second time with OGR because the GeoJSON export comes from the
            // OGR geometry, not from the SpatialConverter result.
            var wktGeometry = OSGeo.OGR.Geometry.CreateFromWkt(geometry);
            var geoJson = wktGeometry.ExportToJson(null);
            if (string.IsNullOrEmpty(geoJson))
            {
                return null;
            }
            Polyline polyLine = new Polyline();
            var gdalLine = JsonConvert.DeserializeObject<GDALLine>(geoJson);
            polyLine.paths = new List<List<List<double>>>() { gdalLine.coordinates };
            return polyLine;
        }
    }
}
