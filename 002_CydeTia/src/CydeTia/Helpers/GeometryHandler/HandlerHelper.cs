/*
 * Maps geometry type names and geometry objects to ESRI geometry type strings, the GeometryType
 * enum, OData EDM geography kinds, and the IGeometryHandler that processes them. Each method
 * compares with exact, case-sensitive strings or type checks, and the first match wins. Any input
 * with no match throws an exception and does not fall back to a default.
 */
using CydeTia.Models.AdminViewModels;
using Microsoft.OData.Edm;
using System;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;

namespace CydeTia.Helpers.GeometryHandler
{
    internal class HandlerHelper
    {
        /// <summary>
        /// "MultiPoint" and other names not listed here reach the CustomException. LineString and
        /// MultiLineString both count as polyline.
        /// </summary>
        internal static string GetEsriGeometryType(string typeName)
        {
            if (typeName == "Point")
            {
                return "esriGeometryPoint";
            }
            else if (typeName == "Polygon" || typeName == "MultiPolygon")
            {
                return "esriGeometryPolygon";
            }
            else if (typeName == GeometryType.Polyline.ToString() || typeName == "LineString" || typeName == "MultiLineString")
            {
                return "esriGeometryPolyline";
            }

            throw new CustomException("Not implement type " + typeName);
        }

        /// <summary>
        /// LineString and MultiLineString are folded into GeometryType.Polyline. Any other name
        /// must match an enum member exactly, or Enum.Parse throws ArgumentException.
        /// </summary>
        internal static GeometryType GetType(string typeName)
        {
            if (typeName == "LineString" || typeName == "MultiLineString")
                return GeometryType.Polyline;
            return (GeometryType)Enum.Parse(typeof(GeometryType), typeName);
        }

        internal static EdmPrimitiveTypeKind GetEdmType(GeometryType? type)
        {
            switch (type)
            {
                case GeometryType.Point:
                    return EdmPrimitiveTypeKind.GeographyPoint;
                case GeometryType.Polygon:
                    return EdmPrimitiveTypeKind.GeographyPolygon;
                case GeometryType.Polyline:
                    return EdmPrimitiveTypeKind.GeographyLineString;
                // MultiPolygon shares GeographyPolygon with Polygon. A null type or any unlisted
                // value falls through to NotImplementedException.
                case GeometryType.MultiPolygon:
                    return EdmPrimitiveTypeKind.GeographyPolygon;
            }

            throw new NotImplementedException(String.Format("Not found type {0}", type.ToString()));
        }

        /// <summary>
        /// Expects uppercase names, such as "LINESTRING". Mixed-case names throw CustomException.
        /// </summary>
        public static IGeometryHandler GetHandler(string geoType)
        {
            switch (geoType)
            {
                case "POLYGON":
                    return new PolygonHandler();
                case "MULTIPOLYGON":
                    return new MultiPolygonHandler();
                case "POINT":
                // Points and multipoints share one handler.
                case "MULTIPOINT":
                    return new PointHandler();
                case "LINESTRING":
                    return new LineHandler();
                case "MULTILINESTRING":
                    return new MultiLineHandler();
            }

            throw new CustomException("Not support type: " + geoType);
        }

        /// <summary>
        /// A Models.Polyline always gets LineHandler, even with several paths, because this
        /// overload never returns MultiLineHandler.
        /// </summary>
        internal static IGeometryHandler GetHandler(Models.GeometryBase geometryBase)
        {
            if (geometryBase is Models.Point)
            {
                return new PointHandler();
            }
            if (geometryBase is Models.Polygon)
            {
                return new PolygonHandler();
            }

            if (geometryBase is Models.MultiPolygon)
            {
                return new MultiPolygonHandler();
            }

            if (geometryBase is Models.Polyline)
            {
                return new LineHandler();
            }

            throw new CustomException("Not handle type:" + geometryBase.GetType().Name);
        }

        /// <summary>
        /// In NetTopologySuite, MultiPolygon and MultiLineString do not derive from Polygon or
        /// LineString, so each needs its own check. A LinearRing is a LineString and gets
        /// LineHandler.
        /// </summary>
        internal static IGeometryHandler GetHandler(IGeometry geometryBase)
        {
            if (geometryBase is NetTopologySuite.Geometries.Point)
            {
                return new PointHandler();
            }
            if (geometryBase is NetTopologySuite.Geometries.Polygon)
            {
                return new PolygonHandler();
            }

            if (geometryBase is NetTopologySuite.Geometries.MultiPolygon)
            {
                return new MultiPolygonHandler();
            }

            if (geometryBase is NetTopologySuite.Geometries.LineString)
            {
                return new LineHandler();
            }

            if (geometryBase is NetTopologySuite.Geometries.MultiLineString)
            {
                return new MultiLineHandler();
            }
            // A MultiPoint or GeometryCollection reaches this throw.
            throw new CustomException("Not handle type:" + geometryBase.GetType().Name);
        }
    }
}
