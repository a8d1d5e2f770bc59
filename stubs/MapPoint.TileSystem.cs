// Stand-in for Microsoft.MapPoint.TileSystem (the Bing Maps tile-system class), not a package:
// Web Mercator metres to global pixel coordinates at a level of detail (256-pixel tiles, origin top-left, y down).
using System;

namespace Microsoft.MapPoint
{
    public static class TileSystem
    {
        private const double EarthRadius = 6378137;
        private const double OriginShift = Math.PI * EarthRadius;

        /// <summary>Converts EPSG:3857 metres into pixel XY coordinates of the whole map at the given level.</summary>
        public static void MetersToPixels(double x, double y, int levelOfDetail, out int pixelX, out int pixelY)
        {
            double mapSize = (uint)256 << levelOfDetail;
            var fractionX = (x + OriginShift) / (2 * OriginShift);
            var fractionY = (OriginShift - y) / (2 * OriginShift);
            pixelX = (int)Clip(fractionX * mapSize + 0.5, 0, mapSize - 1);
            pixelY = (int)Clip(fractionY * mapSize + 0.5, 0, mapSize - 1);
        }

        private static double Clip(double n, double minValue, double maxValue)
        {
            return Math.Min(Math.Max(n, minValue), maxValue);
        }
    }
}
