/*
 * Maps geometry type names and geometry objects to related values: other type-name strings, the
 * GeometryType enum, OData EDM primitive kinds, and GeometryTransformer instances. Names are
 * matched against entries of Localization.StringTable by exact, case-sensitive string equality,
 * and geometries are matched by runtime type with is-checks in a fixed order. Each handler lookup
 * creates a new converter instance per call, and any unmatched input ends in an exception rather
 * than a default value.
 */
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using CydeTia;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using System.Data.Entity.Spatial;
using Microsoft.OData.Edm;

namespace GeometryCore.Mapping
{
    class GeometryTypeMapper
    {
        /// <summary>
        /// Translates an incoming type name into a different name string; several names can map to
        /// one result, e.g. the plain Polyline enum name and two table entries give the same value.
        /// </summary>
        internal static string ResolveGeometryTypeName(string geometryType)
        {
            if (geometryType == Localization.StringTable.fCwWsYg3uJ(20200))
            {
                return Localization.StringTable.fCwWsYg3uJ(26948);
            }

            if (geometryType == Localization.StringTable.fCwWsYg3uJ(453608) || geometryType == Localization.StringTable.fCwWsYg3uJ(453626))
            {
                return Localization.StringTable.fCwWsYg3uJ(27030);
            }

            if (geometryType == GeometryType.Polyline.ToString() || geometryType == Localization.StringTable.fCwWsYg3uJ(453654) || geometryType == Localization.StringTable.fCwWsYg3uJ(453678))
            {
                return Localization.StringTable.fCwWsYg3uJ(26986);
            }

            // Any name not listed, null included, throws CustomException carrying the unmatched
            // name.
            throw new CustomException("Invalid geomtry type : " + geometryType);
        }

        /// <summary>
        /// Two table entries are aliases for Polyline; every other name must match a GeometryType
        /// member exactly.
        /// </summary>
        internal static GeometryType ParseGeometryType(string geometryType)
        {
            if (geometryType == Localization.StringTable.fCwWsYg3uJ(453654) || geometryType == Localization.StringTable.fCwWsYg3uJ(453678))
            {
                return GeometryType.Polyline;
            }

            // Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name
            // and ArgumentNullException for null.
            return (GeometryType)Enum.Parse(typeof(GeometryType), geometryType);
        }

        /// <summary>
        /// Only Point, Polygon, Polyline and MultiPolygon have an EDM kind; MultiPolygon shares
        /// GeographyPolygon with Polygon.
        /// </summary>
        internal static EdmPrimitiveTypeKind GetEdmTypeKind(GeometryType? geometryType)
        {
            GeometryType? type = geometryType;

            if (type.HasValue)
            {
                switch (type.GetValueOrDefault())
                {
                    case GeometryType.Point:
                        return EdmPrimitiveTypeKind.GeographyPoint;
                    case GeometryType.Polygon:
                        return EdmPrimitiveTypeKind.GeographyPolygon;
                    case GeometryType.Polyline:
                        return EdmPrimitiveTypeKind.GeographyLineString;
                    case GeometryType.MultiPolygon:
                        return EdmPrimitiveTypeKind.GeographyPolygon;
                }
            }
            // Reached for null or any other enum value; a null argument prints as an empty string
            // in the message.
            throw new NotImplementedException("Geometry type cannot be found in Geometry Type: " + geometryType.ToString());
        }

        /// <summary>
        /// Chooses a converter by name string; two different names both yield a GeometryConverter.
        /// </summary>
        public static GeometryModel.GeometryTransformer CreateHandlerByName(string geometryType)
        {
            if (geometryType == Localization.StringTable.fCwWsYg3uJ(3576))
            {
                return new DbSpatialConverters.DbGeometryConverter();
            }

            if (geometryType == Localization.StringTable.fCwWsYg3uJ(3594))
            {
                return new Spatial.Converters.Polygons.PolygonGeometryConverter();
            }

            if (geometryType == Localization.StringTable.fCwWsYg3uJ(3622) || geometryType == Localization.StringTable.fCwWsYg3uJ(3636))
            {
                return new SpatialConverters.GeometryConverter();
            }

            if (geometryType == Localization.StringTable.fCwWsYg3uJ(3660))
            {
                return new Spatial.Converters.Lines.LineGeometryConverter();
            }

            if (geometryType == Localization.StringTable.fCwWsYg3uJ(3684))
            {
                return new Spatial.Converters.MultiLines.MultiLineGeometryConverter();
            }

            throw new CustomException("Unknown geometry type : " + geometryType);
        }

        /// <summary>
        /// Chooses a converter from the model geometry's runtime type; MultiLine models have no
        /// branch here.
        /// </summary>
        internal static GeometryModel.GeometryTransformer GetHandler(CydeTia.Models.GeometryBase geometry)
        {
            if (geometry is CydeTia.Models.Point)
            {
                return new SpatialConverters.GeometryConverter();
            }

            if (geometry is CydeTia.Models.Polygon)
            {
                return new DbSpatialConverters.DbGeometryConverter();
            }

            if (geometry is CydeTia.Models.MultiPolygon)
            {
                return new Spatial.Converters.Polygons.PolygonGeometryConverter();
            }

            if (geometry is Polyline)
            {
                return new Spatial.Converters.Lines.LineGeometryConverter();
            }
            // A null geometry fails every is-check and then throws NullReferenceException from
            // GetType() instead of CustomException.
            throw new CustomException(Localization.StringTable.fCwWsYg3uJ(453828) + geometry.GetType().Name);
        }

        /// <summary>
        /// Same lookup for NetTopologySuite geometries, and unlike GetHandler it also covers
        /// MultiLineString.
        /// </summary>
        internal static GeometryModel.GeometryTransformer GetHandlerForGeometry(IGeometry geometry)
        {
            if (geometry is NetTopologySuite.Geometries.Point)
            {
                return new SpatialConverters.GeometryConverter();
            }

            if (geometry is NetTopologySuite.Geometries.Polygon)
            {
                return new DbSpatialConverters.DbGeometryConverter();
            }

            if (geometry is NetTopologySuite.Geometries.MultiPolygon)
            {
                return new Spatial.Converters.Polygons.PolygonGeometryConverter();
            }

            // LinearRing derives from LineString in NetTopologySuite, so a LinearRing also gets
            // LineGeometryConverter.
            if (geometry is NetTopologySuite.Geometries.LineString)
            {
                return new Spatial.Converters.Lines.LineGeometryConverter();
            }
            
            if (geometry is NetTopologySuite.Geometries.MultiLineString)
            {
                return new Spatial.Converters.MultiLines.MultiLineGeometryConverter();
            }
            throw new CustomException(Localization.StringTable.fCwWsYg3uJ(453828) + geometry.GetType().Name);
        }

    }
}
