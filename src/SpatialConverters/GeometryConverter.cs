/*
 * Converts single points between the shapes the rest of the program uses. An OGR geometry is read
 * into a model Point, and a model Point is turned into a NetTopologySuite point, a KML point or a
 * Microsoft.Spatial geography. A NetTopologySuite geometry is turned back into a model or GeoJSON
 * point. Two methods draw the point's symbol image, one onto a Web Mercator tile by pixel position
 * and one onto a map view through its extent. Transformations are optional on most paths, and
 * ToGeometry ends by calling ReprojectGeometry.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CydeTia;
using CydeTia.Helpers;
using CydeTia.Models;
using Microsoft.Spatial;
using OSGeo.OSR;

namespace SpatialConverters
{
    // The point converter of the older (001) layer: the one GeometryCore.Mapping.GeometryTypeMapper hands out for
    // points, beside Spatial.Converters.Lines/MultiLines/Polygons (same base helpers, same member names). The newer
    // layer's twin is CydeTia.Admin.Tools.Export.Implementations.PointAdapter.
    internal class GeometryConverter : SpatialInterop.SpatialConverter, GeometryModel.GeometryTransformer
    {
        public GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            // The round trip through WKT and NetTopologySuite only tests validity: an invalid
            // shape returns null rather than throwing.
            geometry.ExportToWkt(out string wkt);
            var shape = new NetTopologySuite.IO.WKTReader().Read(wkt);
            if (!shape.IsValid)
            {
                return null;
            }

            // A collection such as a multipoint has child geometries, and exactly one child is
            // read as the point; two or more children throw. A plain point has no children and is
            // read itself.
            if (geometry.GetGeometryCount() > 0)
            {
                if (geometry.GetGeometryCount() != 1)
                {
                    throw new CustomException("Only a single point can be read, not a multipoint of " + geometry.GetGeometryCount());
                }
                return ReadPoint(geometry.GetGeometryRef(0));
            }
            return ReadPoint(geometry);
        }

        private GeometryBase ReadPoint(OSGeo.OGR.Geometry geometry)
        {
            // Any point count other than one throws, including the zero count of an empty point.
            if (geometry.GetPointCount() != 1)
            {
                throw new CustomException("A point geometry must hold exactly one point, not " + geometry.GetPointCount());
            }
            return new CydeTia.Models.Point { x = geometry.GetX(0), y = geometry.GetY(0) };
        }

        public NetTopologySuite.Geometries.Geometry ToGeometry(GeometryBase geoms, int srid, CoordinateTransformation postTransform = null, bool transform = false)
        {
            var point = (CydeTia.Models.Point)geoms;
            var geometry = new NetTopologySuite.Geometries.Point(point.x, point.y) { SRID = srid };
            return ReprojectGeometry(geometry, srid, postTransform, transform);
        }

        public SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase source, CoordinateTransformation transformation)
        {
            var point = (CydeTia.Models.Point)source;
            double x = point.x, y = point.y;
            // After the transform, x is taken as longitude and y as latitude, as KML expects WGS84
            // longitude and latitude.
            SpatialReferenceHelper.Transform(ref x, ref y, transformation, true);
            return new SharpKml.Dom.Point { Coordinate = new SharpKml.Base.Vector { Latitude = y, Longitude = x } };
        }

        public ReturnGeometry ToReturnGeometry(NetTopologySuite.Geometries.Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel = null, bool isJson = false)
        {
            double x = feature.Coordinate.X, y = feature.Coordinate.Y;
            if (sr != null)
            {
                SpatialReferenceHelper.Transform(ref x, ref y, sr, transform);
            }
            RoundCoordinates(zoomLevel, ref x, ref y);
            if (isJson)
                return new JsonPoint(new GeoJSON.Net.Geometry.Position(y, x));
            return new CydeTia.Models.Point { x = x, y = y };
        }

        // On a 256x256 tile of the given zoom whose north-west corner is at pixel (minX, minY): the symbol's image
        // centred on the point.
        public void DrawGeometry(SymbolInfo symbolInfo, int zoomLevel, int minX, int minY, NetTopologySuite.Geometries.Geometry feature, ref Graphics image)
        {
            var marker = ((IPointSymbol)symbolInfo).GetImage();
            // The offset that centres the marker, taken from the width for both axes. A 16 px
            // image gives 16/2+1 = 9, so its top-left corner lands 9 px up and left of the point;
            // a 15 px image gives 8.
            var half = marker.Width / 2 + 1;
            var point = (NetTopologySuite.Geometries.Point)feature;
            // ToPixel gives the point's global pixel position at this zoom, and subtracting the
            // tile corner makes it tile-local. For example, pixel 1030 on a tile starting at 1024
            // draws at 6, less the offset.
            CoordinateProjection.ToPixel(point.X, point.Y, zoomLevel, out int x, out int y);
            image.SmoothingMode = SmoothingMode.AntiAlias;
            image.DrawImage(marker, new System.Drawing.Point(x - minX - half, y - minY - half));
        }

        public void RenderGeometry(SymbolInfo symbolInfo, NetTopologySuite.Geometries.Geometry feature, GeometryCore.MapRenderer viewExtent, ref Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform)
        {
            var marker = ((IPointSymbol)symbolInfo).GetImage();
            var half = marker.Width / 2 + 1;
            var point = (NetTopologySuite.Geometries.Point)feature;
            var location = ProjectToScreen(point.X, point.Y, viewExtent, preTransform, postTransform);
            location.X -= half;
            location.Y -= half;
            // A NaN coordinate from the projection is set to 0 after the offset, so the marker is
            // drawn at the image's edge instead of NaN being passed on.
            if (float.IsNaN(location.X))
                location.X = 0;
            if (float.IsNaN(location.Y))
                location.Y = 0;
            image.SmoothingMode = SmoothingMode.AntiAlias;
            image.DrawImage(marker, location);
        }

        public Geography ToSpatialGeography(NetTopologySuite.Geometries.Geometry feature, CoordinateTransformation transformation)
        {
            double x = feature.Coordinate.X, y = feature.Coordinate.Y;
            if (transformation != null)
            {
                SpatialReferenceHelper.Transform(ref x, ref y, transformation, true);
            }
            // GeographyPoint.Create takes latitude first, so y comes before x.
            return GeographyPoint.Create(y, x);
        }

        public NetTopologySuite.Geometries.Geometry ReprojectGeometry(NetTopologySuite.Geometries.Geometry feature, int srid, CoordinateTransformation transformation, bool toGeographic)
        {
            // Without a transformation, the input comes back as is, keeping its own SRID. With
            // one, a new point is built from the input's first coordinate only and given the
            // requested SRID.
            if (transformation == null)
                return feature;

            double x = feature.Coordinate.X, y = feature.Coordinate.Y;
            SpatialReferenceHelper.Transform(ref x, ref y, transformation, toGeographic);
            return new NetTopologySuite.Geometries.Point(x, y) { SRID = srid };
        }
    }
}
