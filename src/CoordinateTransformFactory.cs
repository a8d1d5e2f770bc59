using System;
using System.Collections.Generic;
using CydeTia.Helpers;
using OSGeo.OSR;

// The coordinate-transform helper under the name the 002 code calls it by (the 001 code calls it
// CydeTia.Helpers.SpatialReferenceHelper, which does the work): an OSR transformation between two spatial references
// given as WKT, "EPSG:n", a bare code or a well-known name, and the transformation of points, coordinate arrays and
// rings/paths with it.
// The bool of the transform methods is that helper's flag: true when the transformation goes to geographic
// coordinates (102100 -> 4326), false when it goes to the projection (4326 -> 102100), where latitudes are first held
// within +-85.05112878 (the limit of Web Mercator). The transformation itself gives the direction.
internal static class CoordinateTransformFactory
{
    // Names some callers use that GDAL does not know.
    private static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "wgs84googlemerc", "EPSG:3857" }
    };

    internal static CoordinateTransformation CreateTransform(string source, string target)
    {
        return SpatialReferenceHelper.BuildTrans(Definition(source), Definition(target));
    }

    internal static void TransformPoint(ref double x, ref double y, CoordinateTransformation transformation, bool toGeographic)
    {
        SpatialReferenceHelper.Transform(ref x, ref y, transformation, toGeographic);
    }

    internal static void TransformCoordinates(ref double[] xs, ref double[] ys, CoordinateTransformation transformation, bool toGeographic)
    {
        SpatialReferenceHelper.Transform(ref xs, ref ys, transformation, toGeographic);
    }

    // rings (polygons) or paths (polylines): lists of [x, y] points.
    internal static void TransformPoints(ref List<List<List<double>>> rings, CoordinateTransformation transformation, bool toGeographic)
    {
        SpatialReferenceHelper.Transform(ref rings, transformation, toGeographic);
    }

    private static string Definition(string name)
    {
        string definition;
        return name != null && Aliases.TryGetValue(name.Trim(), out definition) ? definition : name;
    }
}
