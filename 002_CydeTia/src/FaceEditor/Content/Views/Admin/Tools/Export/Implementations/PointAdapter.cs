/*
 * Converts single points between the model, NetTopologySuite, OGR, KML, JSON and Microsoft.Spatial
 * forms, and draws them as marker images. Coordinate transforms go through
 * CoordinateTransformFactory, with axis reversal chosen by the caller or forced on. Drawing
 * centres the marker image on the point by shifting it by half the image width plus one.
 * TransformFeatures converts a whole feature list in one batch and then widens the extent from the
 * transformed values.
 */
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using System.Collections.Generic;
using Microsoft.Spatial;
using CydeTia.Models;
using CydeTia.BusinessLayer;
using GraphicsImplementation;
using System.Drawing;
using OSGeo.OSR;
using System.Drawing.Drawing2D;
using MapRendering;
using App.Errors;
using Localization;

namespace CydeTia.Admin.Tools.Export.Implementations
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal class PointAdapter : GeometryHelpers, GeometryWriter
    {
        public SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase geometryBase, CoordinateTransformation xform)
        {
            // The model X becomes the KML longitude and Y the latitude, after transforming with
            // axis reversal on.
            var point = geometryBase as CydeTia.Models.Point;

            var x = point.x;
            var y = point.y;
            CoordinateTransformFactory.TransformPoint(ref x, ref y, xform, true);

            SharpKml.Dom.Point pt = new SharpKml.Dom.Point()
            {
                Coordinate = new SharpKml.Base.Vector() { Latitude = y, Longitude = x}
            };
            return pt;
        }
        public ReturnGeometry FromGeometry(IGeometry shape, CoordinateTransformation xform, bool reverseAxis, int? decimals = null, bool asJsonGeometry = false)
        {
            // The variables hold X then Y; the transform is skipped when no transformation is
            // given, but rounding still applies.
            double lat = shape.Coordinate.X;
            double lon = shape.Coordinate.Y;
            if (xform != null)
            {
                CoordinateTransformFactory.TransformPoint(ref lat, ref lon, xform, reverseAxis);
            }
            RoundCoordinate(decimals, ref lat, ref lon);
            ReturnGeometry result;
            if (asJsonGeometry)
            {
                // The JSON point is given the pair as (Y, X), while the model point below keeps X
                // in x and Y in y.
                result = (new JsonPoint(new GeoJSON.Net.Geometry.Position(lon, lat)));
            }
            else
            {
                result = new CydeTia.Models.Point() { x = lat, y = lon};
            }
           
            return result;
            
        }
    
        public Geometry ToNtsGeometry(GeometryBase geometryBase)
        {
            var point = (CydeTia.Models.Point)geometryBase;
            // A non-finite coordinate yields a point at (0, 0) with no SRID set instead of
            // throwing.
            bool isValid = IsFiniteCoordinate(point.x, point.y);
            if (!isValid)
            {
                return new NetTopologySuite.Geometries.Point(0, 0);
            }

            var geomPt = new NetTopologySuite.Geometries.Point(point.x, point.y);
            geomPt.SRID = 102100;
            return geomPt;
        }

        /// <summary>
        /// Accepts a bare point, or a collection whose only child is a point; a collection with
        /// more than one child throws a localized unsupported error.
        /// </summary>
        public CydeTia.Models.GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry)
        {
            if (!GeometryHelpers.ToDbGeometry(geometry).IsValid)
            {
                return null;
            }

            if (geometry.GetGeometryCount() > 0)
            {
                if (geometry.GetGeometryCount() == 1)
                {
                    return ExtractFirstPoint(geometry.GetGeometryRef(0));
                }
                else
                {
                    throw new UnsupportedServerException(Language.GetTermTranslation(40001));
                }
            }
            else
            {
                return ExtractFirstPoint(geometry);
            }
        }

        /// <summary>
        /// The geometry must hold exactly one vertex; any other count, including zero, throws.
        /// </summary>
        private GeometryBase ExtractFirstPoint(OSGeo.OGR.Geometry geometry)
        {
            CydeTia.Models.Point point = new CydeTia.Models.Point();

            if (geometry.GetPointCount() != 1)
            {
                throw new UnsupportedServerException(Language.GetTermTranslation(40003));
            }
            else
            {
                point.x = geometry.GetX(0);
                point.y = geometry.GetY(0);
                return point;
            }
        }

        public void Draw(CydeTia.Models.SymbolInfo symbol, int cropWidth, int cropHeight, int M, Geometry shape, ref IGraphics graphics)
        {
            var symMarker = ((IPointSymbol)symbol).GetImage();
            // Half the marker width plus one; for a 16-pixel image this is 9, and it is subtracted
            // from both axes.
            var halfImgWidth = symMarker.Width / 2 + 1;
            NetTopologySuite.Geometries.Point p = (NetTopologySuite.Geometries.Point)shape;
            int x; int y;

            CoordinateProjection.ToPixel(p.X, p.Y, cropWidth, out x, out y);
            x -= cropHeight + halfImgWidth;
            y -= M + halfImgWidth;
            var point = new System.Drawing.Point(x, y);

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawImage(symMarker, point);
        }
        /// <summary>
        /// Draws the marker so its top-left corner is offset from the screen point by half the
        /// width plus one on each axis; a 16-pixel marker at screen (100, 50) is drawn at (91, 41).
        /// </summary>
        internal static void DrawPointImage(IGraphics p,IGeometry shape, MapRenderer hitSpace, System.Drawing.Image symMarker)
        {
            var point = (NetTopologySuite.Geometries.Point)shape;
            //Point
            var x = point.X;
            var y = point.Y;
            PointF pt = GeometryHelpers.ToScreenPoint(x, y, hitSpace);
            p.SmoothingMode = SmoothingMode.AntiAlias;

            int halfImgWidth = symMarker.Width / 2 + 1;

            pt.X = pt.X - halfImgWidth;
            pt.Y = pt.Y - halfImgWidth;

            // A NaN screen coordinate, for example from an unprojectable point, is replaced by 0
            // so the image is drawn at the edge.
            if (double.IsNaN(pt.X))
            {
                pt.X = 0;
            }
            if (double.IsNaN(pt.Y))
            {
                pt.Y = 0;
            }

            p.DrawImage(symMarker, pt);
        }
        public void DrawFill(SymbolInfo symbol, IGeometry shape, MapRenderer hitSpace, ref IGraphics g)
        {
            var symMarker = ((IPointSymbol)symbol).GetImage();
            
            PointAdapter.DrawPointImage(g, shape, hitSpace, symMarker);
        }
        /// <summary>
        /// Every feature's geometry must be a model Point, or the cast throws.
        /// </summary>
        public void TransformFeatures(ref List<FeatureVM> features, CoordinateTransformation xformer, bool reverseAxis, ref CydeTia.Models.Envelope extent)
        {
            // Coordinates are collected into parallel arrays so that the whole list is transformed
            // in one call instead of point by point.
            double[] lons = new double[features.Count];
            double[] lats = new double[features.Count];
            for (var i =0; i < features.Count; i++ )
            {
                var point = (CydeTia.Models.Point)features[i].GeometryBase;
                lons[i] = point.x;
                lats[i] = point.y;
            }
            CoordinateTransformFactory.TransformCoordinates(ref lons, ref lats, xformer, reverseAxis);
            // The transformed values are written back into the same Point objects, so the features
            // change in place.
            for (int i = 0; i < features.Count; i++)
            {
                var point = (CydeTia.Models.Point)features[i].GeometryBase;
                point.x = lons[i];
                point.y = lats[i];
            }
            // The extent is updated only from the transformed values, after all points have been
            // written back.
            UpdateBasedOffTransformedXY(ref extent, lons, lats);
        }
        public Microsoft.Spatial.Geography ToSpatialGeography(Geometry shape, CoordinateTransformation xform)
        {
            double lat = shape.Coordinate.X;
            double lon = shape.Coordinate.Y;
            // Axis reversal is always on here; the transformed pair is passed to
            // GeographyPoint.Create with the second coordinate first.
            CoordinateTransformFactory.TransformPoint(ref lat, ref lon, xform, true);

            return GeographyPoint.Create(lon, lat);
        }
    }
}
