/*
 * Converts an ESRI JSON geometry model to a NetTopologySuite geometry with one handler class per
 * geometry kind. Each handler passes the whole conversion to a converter from the export
 * implementations namespace. The handlers keep no state and build a new converter on every call,
 * so one handler instance can serve any number of calls without setup.
 */
using CydeTia.Admin.Tools.Export.Implementations;

namespace CydeTia.Helpers.GeometryHandler
{
    // The handlers HandlerHelper picks by geometry type, each over the geometry adapter of that type.
    internal class PointHandler : IGeometryHandler
    {
        public NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry)
        {
            return new PointAdapter().ToNtsGeometry(geometry);
        }
    }

    internal class PolygonHandler : IGeometryHandler
    {
        public NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry)
        {
            return new PolygonAdapter().ToNtsGeometry(geometry);
        }
    }

    internal class MultiPolygonHandler : IGeometryHandler
    {
        public NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry)
        {
            return new MultiPolygonAdapter().ToNtsGeometry(geometry);
        }
    }

    internal class LineHandler : IGeometryHandler
    {
        public NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry)
        {
            // Line geometries go to the polyline converter, which matches the Polyline name of the
            // GeometryType enum.
            return new PolylineAdapter().ToNtsGeometry(geometry);
        }
    }

    internal class MultiLineHandler : IGeometryHandler
    {
        public NetTopologySuite.Geometries.Geometry BsGeometryToNetTopologySuiteGeometry(Models.GeometryBase geometry)
        {
            // Unlike the other handlers, this one uses the converter nested in MultiLineConverters
            // rather than an adapter class.
            return new MultiLineConverters.MultiLineStringConverter().ToNtsGeometry(geometry);
        }
    }
}
