// The Web Mercator pixel arithmetic under the name GeometryConversion.GeometryConverter (002/a.cs) calls it by
// (CoordinateProjection does the work).
internal static class PixelProjection
{
    internal static void ToPixel(double x, double y, int zoom, out int pixelX, out int pixelY)
    {
        CoordinateProjection.ToPixel(x, y, zoom, out pixelX, out pixelY);
    }
}
