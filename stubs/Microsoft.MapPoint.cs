// Stand-in for the Bing Maps "Tile System" sample class (namespace Microsoft.MapPoint) with its MetersToPixels extension: the called member only.
using System;

namespace Microsoft.MapPoint
{
    public static class TileSystem
    {
        private const double OriginShift = Math.PI * 6378137.0;

        // The global pixel position (256-pixel tiles, from the north-west corner of the world) of a Web Mercator
        // point in metres at a level of detail.
        public static void MetersToPixels(double x, double y, int levelOfDetail, out int pixelX, out int pixelY)
        {
            double resolution = 2 * OriginShift / 256 / Math.Pow(2, levelOfDetail);
            pixelX = (int)Math.Round((x + OriginShift) / resolution);
            pixelY = (int)Math.Round((OriginShift - y) / resolution);
        }
    }
}
