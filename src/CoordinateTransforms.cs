using OSGeo.OSR;

// The coordinate-transform helper under the name GeometryConversion.GeometryConverter (002/a.cs) calls it by; same
// work and flag as CoordinateTransformFactory (true: to geographic coordinates; false: to the projection, latitudes
// held within the Web Mercator limit first).
internal static class CoordinateTransforms
{
    internal static void TransformPoint(ref double x, ref double y, CoordinateTransformation transformation, bool toGeographic)
    {
        CoordinateTransformFactory.TransformPoint(ref x, ref y, transformation, toGeographic);
    }

    internal static void TransformPoints(ref double[] xs, ref double[] ys, CoordinateTransformation transformation, bool toGeographic)
    {
        CoordinateTransformFactory.TransformCoordinates(ref xs, ref ys, transformation, toGeographic);
    }
}
