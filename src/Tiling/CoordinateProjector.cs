using System;
using NetTopologySuite.Geometries;

namespace Tiling
{
    // The Web Mercator tile arithmetic under the names the 001 tile renderer and map export use (the 002 code calls
    // it CoordinateProjection, which does the work).
    internal static class CoordinateProjector
    {
        internal static Envelope Tile2Rectangle(int x, int y, int z, ref int offsetX, ref int offsetY, int buffer)
        {
            return CoordinateProjection.GetTileEnvelope(x, y, z, ref offsetX, ref offsetY, buffer);
        }

        internal static Envelope TileRectangle(int x, int y, int z, ref int offsetX, ref int offsetY, int buffer)
        {
            return CoordinateProjection.GetTileEnvelope(x, y, z, ref offsetX, ref offsetY, buffer);
        }

        internal static Tuple<Tuple<int, int>, Tuple<int, int>> GetRange(CydeTia.Models.Envelope extent, int level)
        {
            return CoordinateProjection.GetTileInfoByLevel(extent, level);
        }

        internal static void GetMapPoint(double x, double y, int zoom, out int pixelX, out int pixelY)
        {
            CoordinateProjection.ToPixel(x, y, zoom, out pixelX, out pixelY);
        }

        internal static void OBuNZfNaDI(double x, double y, int zoom, out int pixelX, out int pixelY)
        {
            CoordinateProjection.ToPixel(x, y, zoom, out pixelX, out pixelY);
        }
    }
}
