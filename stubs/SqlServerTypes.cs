// Stand-in for Microsoft.SqlServer.Types' spatial part as Entity Framework uses it (SqlSpatialServices: the geometry behind
// System.Data.Entity.Spatial.DbGeometry). Its native code runs on Windows only; here the geometry is a NetTopologySuite one:
// DbGeometry.FromText (well-known text) and the members the code reads (IsValid, AsText, CoordinateSystemId). Geography and
// the other operations are not called by the program. NtsSpatialServices.Register() sets it as EF's spatial services.
using System;
using System.Data.Entity;
using System.Data.Entity.Spatial;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Microsoft.SqlServer.Types
{
    /// <summary>
    /// Only the members the program reads do geometry work here: reading well-known text, AsText,
    /// the coordinate system id, IsValid and wrapping a provider value. Every other override,
    /// including all geography members, throws NotSupportedException. Entity Framework's SQL Server
    /// spatial services carry out these operations instead.
    /// </summary>
    public sealed class NtsSpatialServices : DbSpatialServices
    {
        public static readonly NtsSpatialServices Instance = new NtsSpatialServices();

        // Before Entity Framework's configuration is first used (the start of the application).
        public static void Register()
        {
            DbConfiguration.Loaded += (sender, args) => args.ReplaceService<DbSpatialServices>((services, key) => Instance);
        }

        private static Geometry Read(string wellKnownText, int coordinateSystemId)
        {
            Geometry geometry = new WKTReader().Read(wellKnownText);
            geometry.SRID = coordinateSystemId;
            return geometry;
        }

        private static Geometry Nts(DbGeometry geometryValue) => (Geometry)geometryValue.ProviderValue;

        private static NotSupportedException Unsupported() => new NotSupportedException("This spatial operation is not used by the program.");

        public override byte[] AsBinary(DbGeography geographyValue) => throw Unsupported();
        public override byte[] AsBinary(DbGeometry geometryValue) => throw Unsupported();
        public override string AsGml(DbGeography geographyValue) => throw Unsupported();
        public override string AsGml(DbGeometry geometryValue) => throw Unsupported();
        public override string AsText(DbGeography geographyValue) => throw Unsupported();
        public override string AsText(DbGeometry geometryValue) => Nts(geometryValue).AsText();
        public override DbGeography Buffer(DbGeography geographyValue, double distance) => throw Unsupported();
        public override DbGeometry Buffer(DbGeometry geometryValue, double distance) => throw Unsupported();
        public override bool Contains(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override object CreateProviderValue(DbGeographyWellKnownValue wellKnownValue) => throw Unsupported();
        public override object CreateProviderValue(DbGeometryWellKnownValue wellKnownValue) => throw Unsupported();
        public override DbGeographyWellKnownValue CreateWellKnownValue(DbGeography geographyValue) => throw Unsupported();
        public override DbGeometryWellKnownValue CreateWellKnownValue(DbGeometry geometryValue) => throw Unsupported();
        public override bool Crosses(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override DbGeography Difference(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override DbGeometry Difference(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override bool Disjoint(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override bool Disjoint(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override double Distance(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override double Distance(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override DbGeography ElementAt(DbGeography geographyValue, int index) => throw Unsupported();
        public override DbGeometry ElementAt(DbGeometry geometryValue, int index) => throw Unsupported();
        public override DbGeography GeographyCollectionFromBinary(byte[] geographyCollectionWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyCollectionFromText(string geographyCollectionWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyFromBinary(byte[] wellKnownBinary) => throw Unsupported();
        public override DbGeography GeographyFromBinary(byte[] wellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyFromGml(string geographyMarkup) => throw Unsupported();
        public override DbGeography GeographyFromGml(string geographyMarkup, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyFromProviderValue(object providerValue) => throw Unsupported();
        public override DbGeography GeographyFromText(string wellKnownText) => throw Unsupported();
        public override DbGeography GeographyFromText(string wellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyLineFromBinary(byte[] lineWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyLineFromText(string lineWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiLineFromBinary(byte[] multiLineWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiLineFromText(string multiLineWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiPointFromBinary(byte[] multiPointWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiPointFromText(string multiPointWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiPolygonFromBinary(byte[] multiPolygonWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyMultiPolygonFromText(string multiPolygonKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyPointFromBinary(byte[] pointWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyPointFromText(string pointWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyPolygonFromBinary(byte[] polygonWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeography GeographyPolygonFromText(string polygonWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryCollectionFromBinary(byte[] geometryCollectionWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryCollectionFromText(string geometryCollectionWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryFromBinary(byte[] wellKnownBinary) => throw Unsupported();
        public override DbGeometry GeometryFromBinary(byte[] wellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryFromGml(string geometryMarkup) => throw Unsupported();
        public override DbGeometry GeometryFromGml(string geometryMarkup, int coordinateSystemId) => throw Unsupported();
        /// <summary>
        /// A provider value is cast straight to a NetTopologySuite Geometry, so any other object
        /// fails the cast. The SQL Server services take SqlGeometry values here.
        /// </summary>
        public override DbGeometry GeometryFromProviderValue(object providerValue) => CreateGeometry(this, (Geometry)providerValue);
        public override DbGeometry GeometryFromText(string wellKnownText) => GeometryFromText(wellKnownText, 0);
        public override DbGeometry GeometryFromText(string wellKnownText, int coordinateSystemId) => CreateGeometry(this, Read(wellKnownText, coordinateSystemId));
        public override DbGeometry GeometryLineFromBinary(byte[] lineWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryLineFromText(string lineWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiLineFromBinary(byte[] multiLineWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiLineFromText(string multiLineWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiPointFromBinary(byte[] multiPointWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiPointFromText(string multiPointWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiPolygonFromBinary(byte[] multiPolygonWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryMultiPolygonFromText(string multiPolygonKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryPointFromBinary(byte[] pointWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryPointFromText(string pointWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryPolygonFromBinary(byte[] polygonWellKnownBinary, int coordinateSystemId) => throw Unsupported();
        public override DbGeometry GeometryPolygonFromText(string polygonWellKnownText, int coordinateSystemId) => throw Unsupported();
        public override double? GetArea(DbGeography geographyValue) => throw Unsupported();
        public override double? GetArea(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetBoundary(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetCentroid(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetConvexHull(DbGeometry geometryValue) => throw Unsupported();
        public override int GetCoordinateSystemId(DbGeography geographyValue) => throw Unsupported();
        /// <summary>
        /// The id comes from the SRID that Read sets. GeometryFromText without an id passes 0, so
        /// such a geometry reports 0.
        /// </summary>
        public override int GetCoordinateSystemId(DbGeometry geometryValue) => Nts(geometryValue).SRID;
        public override int GetDimension(DbGeography geographyValue) => throw Unsupported();
        public override int GetDimension(DbGeometry geometryValue) => throw Unsupported();
        public override int? GetElementCount(DbGeography geographyValue) => throw Unsupported();
        public override int? GetElementCount(DbGeometry geometryValue) => throw Unsupported();
        public override double? GetElevation(DbGeography geographyValue) => throw Unsupported();
        public override double? GetElevation(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeography GetEndPoint(DbGeography geographyValue) => throw Unsupported();
        public override DbGeometry GetEndPoint(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetEnvelope(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetExteriorRing(DbGeometry geometryValue) => throw Unsupported();
        public override int? GetInteriorRingCount(DbGeometry geometryValue) => throw Unsupported();
        public override bool? GetIsClosed(DbGeography geographyValue) => throw Unsupported();
        public override bool? GetIsClosed(DbGeometry geometryValue) => throw Unsupported();
        public override bool GetIsEmpty(DbGeography geographyValue) => throw Unsupported();
        public override bool GetIsEmpty(DbGeometry geometryValue) => throw Unsupported();
        public override bool? GetIsRing(DbGeometry geometryValue) => throw Unsupported();
        public override bool GetIsSimple(DbGeometry geometryValue) => throw Unsupported();
        public override bool GetIsValid(DbGeometry geometryValue) => Nts(geometryValue).IsValid;
        public override double? GetLatitude(DbGeography geographyValue) => throw Unsupported();
        public override double? GetLength(DbGeography geographyValue) => throw Unsupported();
        public override double? GetLength(DbGeometry geometryValue) => throw Unsupported();
        public override double? GetLongitude(DbGeography geographyValue) => throw Unsupported();
        public override double? GetMeasure(DbGeography geographyValue) => throw Unsupported();
        public override double? GetMeasure(DbGeometry geometryValue) => throw Unsupported();
        public override int? GetPointCount(DbGeography geographyValue) => throw Unsupported();
        public override int? GetPointCount(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry GetPointOnSurface(DbGeometry geometryValue) => throw Unsupported();
        public override string GetSpatialTypeName(DbGeography geographyValue) => throw Unsupported();
        public override string GetSpatialTypeName(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeography GetStartPoint(DbGeography geographyValue) => throw Unsupported();
        public override DbGeometry GetStartPoint(DbGeometry geometryValue) => throw Unsupported();
        public override double? GetXCoordinate(DbGeometry geometryValue) => throw Unsupported();
        public override double? GetYCoordinate(DbGeometry geometryValue) => throw Unsupported();
        public override DbGeometry InteriorRingAt(DbGeometry geometryValue, int index) => throw Unsupported();
        public override DbGeography Intersection(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override DbGeometry Intersection(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override bool Intersects(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override bool Intersects(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override bool Overlaps(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override DbGeography PointAt(DbGeography geographyValue, int index) => throw Unsupported();
        public override DbGeometry PointAt(DbGeometry geometryValue, int index) => throw Unsupported();
        public override bool Relate(DbGeometry geometryValue, DbGeometry otherGeometry, string matrix) => throw Unsupported();
        public override bool SpatialEquals(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override bool SpatialEquals(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override DbGeography SymmetricDifference(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override DbGeometry SymmetricDifference(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override bool Touches(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override DbGeography Union(DbGeography geographyValue, DbGeography otherGeography) => throw Unsupported();
        public override DbGeometry Union(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
        public override bool Within(DbGeometry geometryValue, DbGeometry otherGeometry) => throw Unsupported();
    }
}
