/*
 * Converts polygon geometries between the application's MultiPolygon and Polygon models,
 * NetTopologySuite MultiPolygons, OGR and WKT input, and Microsoft.Spatial geographies, and draws
 * them with System.Drawing. WKT or OGR input is checked through SpatialConverter, and the boundary
 * of each element is turned into a model polygon. The outbound methods expect an NTS MultiPolygon.
 * ToGeometry builds one from the model and then calls ReprojectGeometry, which rebuilds each
 * member polygon from the rings that ExtractRings returns after applying the transformation.
 * ToReturnGeometry and ToSpatialGeography also read coordinates through ExtractRings, so every
 * outbound coordinate passes through the same ring extraction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity.Spatial;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using CydeTia.Helpers;
using CydeTia.Models;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using GeometryCore.Conversion;
using GeometryModel;
using Licensing2;
using Microsoft.Spatial;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using OSGeo.OGR;
using OSGeo.OSR;
using SpatialInterop;
using Polygon = NetTopologySuite.Geometries.Polygon;

namespace Spatial.Converters.Polygons
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    using MultiPolygon = NetTopologySuite.Geometries.MultiPolygon;
    using GeometryConverter = GeometryCore.Conversion.GeometryConverter;

    /// <summary>
    /// This class provides the translation between application models and other spatial data libraries.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class PolygonGeometryConverter : GeometryConverter, GeometryTransformer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        static PolygonGeometryConverter()
        {
            // A failed license check here makes every later use of the type fail with a
            // TypeInitializationException.
            LicenseManager.Validate(typeof(PolygonGeometryConverter));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromWkt5(string geometry)
        {

            DbGeometry dbGeometry;
            try
            {
                dbGeometry = SpatialConverter.FromWkt(geometry);
                // An invalid geometry, or one with no points such as an empty polygon, yields null
                // instead of an empty model.
                if (!dbGeometry.IsValid || dbGeometry.PointCount == 0)
                    return null;
                CydeTia.Models.MultiPolygon multiPolygon = new CydeTia.Models.MultiPolygon();

                // DbGeometry elements are numbered from 1, so the loop runs from 1 through
                // ElementCount inclusive.
                for (var i = 1; i <= dbGeometry.ElementCount; i++)
                {
                    // The Boundary of each element, meaning its ring lines, is passed to
                    // ConvertToPolygon to produce one model polygon.
                    multiPolygon.Polygons.Add(ConvertToPolygon(dbGeometry.ElementAt(i).Boundary));
                }
                return multiPolygon;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Turning model geometries into an NTS multipolygon, keeping in mind there can be multiple polygons
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Geometry ToGeometry(CydeTia.Models.GeometryBase geoms, int srid, CoordinateTransformation postTransform = null, bool transform = false)
        {
            List<Polygon> _polygons = new List<Polygon>();
            // geoms must be a model MultiPolygon, and the cast throws for any other GeometryBase.
            foreach (var polygon in ((CydeTia.Models.MultiPolygon)geoms).Polygons)
            {
                _polygons.Add(BuildPolygon(polygon.rings, srid));
            }

            // SRID is set on the assembled collection so that, when postTransform is null,
            // ReprojectGeometry returns this same instance with the SRID already in place.
            MultiPolygon _multiPolygon = new MultiPolygon(_polygons.ToArray())
            {
                SRID = srid
            };

            var Tgeom = ReprojectGeometry(_multiPolygon, srid, postTransform, transform);
            return Tgeom;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Geometry ReprojectGeometry(Geometry feature, int srid, CoordinateTransformation transformation, bool transform)
        {
            // A null transformation returns the same instance, and the transform flag is ignored
            // in that case.
            if (transformation == null)
                return feature;

            List<Polygon> _polygons = new List<Polygon>();
            // feature must be an NTS MultiPolygon. Each member polygon is rebuilt from transformed
            // rings with no zoom level, and the result carries srid rather than the SRID of the
            // input.
            foreach (var geometry in ((MultiPolygon)feature).Geometries)
            {
                _polygons.Add(BuildPolygon(ExtractRings(geometry, transformation, transform, null), srid));
            }

            return new MultiPolygon(_polygons.ToArray())
            {
                SRID = srid
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawGeometry(SymbolInfo symbolInfo, int width, int height, int srid, Geometry feature, ref System.Drawing.Graphics image)
        {
            var multiPolygon = feature;

            System.Drawing.Pen BrushPen;
            System.Drawing.SolidBrush SolidBrush;
            // GetFillPens supplies one edge pen and one fill brush, which are shared by every
            // member polygon.
            GetFillPens(symbolInfo, out BrushPen, out SolidBrush);

            foreach (var geo in ((MultiPolygon)multiPolygon).Geometries)
            {
                var polygon = (Polygon)geo;
                this.RenderPolygon(width, height, srid, polygon, image, SolidBrush, BrushPen);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderGeometry(SymbolInfo symbolInfo, IGeometry polygons, global::GeometryCore.MapRenderer viewExtent, ref System.Drawing.Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform)
        {
            // symbolInfo must be a SimpleFillSymbolInfo, and its own BrushPen and EdgesPen are
            // used here instead of GetFillPens.
            SimpleFillSymbolInfo fillSymbol = (SimpleFillSymbolInfo)symbolInfo;
            foreach (var geo in ((MultiPolygon)polygons).Geometries)
            {
                var polygon = (Polygon)geo;
                GeometryConverter.DrawGeometry(image, polygon, viewExtent, fillSymbol.BrushPen, fillSymbol.EdgesPen, preTransform, postTransform);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReturnGeometry ToReturnGeometry(Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel= null, bool isJson = false)
        {
            // Holds one entry per member polygon, where each entry is a list of rings and each
            // ring is a list of coordinate lists.
            List<List<List<List<double>>>> returnList = new List<List<List<List<double>>>>();
            foreach (Geometry geometry in ((MultiPolygon)feature).Geometries)
            {
                returnList.Add(ExtractRings(geometry, sr, transform, zoomLevel));
            }
            if (isJson)
                return new JsonMultiPolygon(returnList);
            CydeTia.Models.Polygon newPolygon = new CydeTia.Models.Polygon();
            // The model Polygon flattens the rings of all members into one list. For example, two
            // polygons with two rings and one ring give a three-ring Polygon, while the JSON form
            // keeps the rings grouped per polygon.
            newPolygon.rings = returnList.SelectMany(rings => rings).ToList();
            return newPolygon;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Geography ToSpatialGeography(Geometry feature, CoordinateTransformation transformation)
        {
            //Assuming the feature to be transformed is only the first polygon.
            IGeometry arcFeature = ((MultiPolygon)feature).Geometries[0];

            // Rings are transformed with transform forced to true and no zoom level, and
            // BuildGeography then turns them into a polygon geography.
            List<List<List<double>>> coordinates = ExtractRings(arcFeature, transformation, true, null);

            return BuildGeography(coordinates, SpatialType.Polygon);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // Applies the same validity and empty-point checks and the same element loop from 1 as
            // FromWkt5, but without the try block.
            var dbGeometry = SpatialConverter.FromOgrGeometry(geometry);
            if (!dbGeometry.IsValid || dbGeometry.PointCount == 0)
                return null;
            CydeTia.Models.MultiPolygon multiPolygon = new CydeTia.Models.MultiPolygon();

            for (var i = 1; i <= dbGeometry.ElementCount; i++)
            {
                multiPolygon.Polygons.Add(ConvertToPolygon(dbGeometry.ElementAt(i).Boundary));
            }
            return multiPolygon;
        }
    }
}
