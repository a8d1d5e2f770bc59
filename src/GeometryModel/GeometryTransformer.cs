using System.Drawing;
using CydeTia.Models;
using OSGeo.OSR;

namespace GeometryModel
{
    // The geometry converters of the older (001) layer (Spatial.Converters.*: lines, multi-lines, multi-polygons;
    // SpatialConverters: points; DbSpatialConverters: polygons): what they all do for their kind of geometry. (GeometryWriter is the same job for the 002 geometry adapters.)
    internal interface GeometryTransformer
    {
        GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry);

        // The model geometry as a NetTopologySuite geometry of the given srid, carried through the transformation if
        // one is given (transform: the flag of ReprojectGeometry).
        NetTopologySuite.Geometries.Geometry ToGeometry(GeometryBase geoms, int srid, CoordinateTransformation postTransform = null, bool transform = false);

        SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase source, CoordinateTransformation transformation);

        ReturnGeometry ToReturnGeometry(NetTopologySuite.Geometries.Geometry feature, int width, CoordinateTransformation sr, bool transform, int? zoomLevel = null, bool isJson = false);

        void DrawGeometry(SymbolInfo symbolInfo, int width, int height, int srid, NetTopologySuite.Geometries.Geometry feature, ref Graphics image);

        void RenderGeometry(SymbolInfo symbolInfo, NetTopologySuite.Geometries.Geometry feature, GeometryCore.MapRenderer viewExtent, ref Graphics image, CoordinateTransformation preTransform, CoordinateTransformation postTransform);

        Microsoft.Spatial.Geography ToSpatialGeography(NetTopologySuite.Geometries.Geometry feature, CoordinateTransformation transformation);

        // The geometry carried through the transformation (none: as it is), given the srid; the flag as
        // SpatialReferenceHelper takes it (true: to geographic coordinates).
        NetTopologySuite.Geometries.Geometry ReprojectGeometry(NetTopologySuite.Geometries.Geometry feature, int srid, CoordinateTransformation transformation, bool toGeographic);
    }
}
