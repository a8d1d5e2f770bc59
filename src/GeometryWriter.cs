using System.Collections.Generic;
using CydeTia.Models;
using GraphicsImplementation;
using MapRendering;
using OSGeo.OSR;

// What a geometry adapter does for its kind of geometry (point, polyline, multi-line, polygon, multi-polygon):
// read it from ESRI JSON models, OGR and NetTopologySuite, write it back as ESRI/GeoJSON models, KML and OData
// geography, and draw it on a tile or a map image. GeometryConversion.GeometryTypeHelper picks the adapter.
internal interface GeometryWriter
{
    NetTopologySuite.Geometries.Geometry ToNtsGeometry(GeometryBase geometryBase);

    ReturnGeometry FromGeometry(NetTopologySuite.Geometries.Geometry shape, CoordinateTransformation xform, bool reverseAxis, int? decimals = null, bool asJsonGeometry = false);

    GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry geometry);

    SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase geometryBase, CoordinateTransformation xform);

    void TransformFeatures(ref List<FeatureVM> features, CoordinateTransformation xform, bool reverseAxis, ref Envelope extent);

    Microsoft.Spatial.Geography ToSpatialGeography(NetTopologySuite.Geometries.Geometry shape, CoordinateTransformation xform);

    // Draws on a 256x256 tile of the given zoom whose north-west corner is at pixel (offsetX, offsetY).
    void Draw(SymbolInfo symbol, int zoom, int offsetX, int offsetY, NetTopologySuite.Geometries.Geometry shape, ref IGraphics graphics);

    // Draws on a map image through the renderer's world-to-screen transform.
    void DrawFill(SymbolInfo symbol, NetTopologySuite.Geometries.Geometry shape, MapRenderer renderer, ref IGraphics graphics);
}
