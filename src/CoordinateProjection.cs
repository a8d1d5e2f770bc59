using System;
using NetTopologySuite.Geometries;

// Web Mercator tile arithmetic of the tile renderer (256-pixel tiles, x/y counted from the north-west corner, as the
// tile cache and the WMTS/KML tile exports use them): the extent of a tile in metres (EPSG:3857 / 102100), the tiles
// that cover an extent at a level, and the global pixel position of a point in metres at a zoom level.
internal static class CoordinateProjection
{
    private const int TileSize = 256;
    private const double OriginShift = Math.PI * 6378137.0;
    private const double InitialResolution = 2 * OriginShift / TileSize;

    // Metres per pixel at a zoom level.
    private static double Resolution(int zoom)
    {
        return InitialResolution / Math.Pow(2, zoom);
    }

    // The tile's extent in metres, widened by buffer pixels on every side; offsetX/offsetY receive the global pixel
    // position of its north-west corner (what the drawing code subtracts from ToPixel's positions).
    internal static Envelope GetTileEnvelope(int x, int y, int z, ref int offsetX, ref int offsetY, int buffer)
    {
        double resolution = Resolution(z);
        offsetX = x * TileSize;
        offsetY = y * TileSize;
        double minX = (offsetX - buffer) * resolution - OriginShift;
        double maxX = (offsetX + TileSize + buffer) * resolution - OriginShift;
        double maxY = OriginShift - (offsetY - buffer) * resolution;
        double minY = OriginShift - (offsetY + TileSize + buffer) * resolution;
        return new Envelope(minX, maxX, minY, maxY);
    }

    // The tiles that cover an extent (metres) at a level: Item1 = first and last tile column (x), Item2 = first and
    // last tile row (y).
    internal static Tuple<Tuple<int, int>, Tuple<int, int>> GetTileInfoByLevel(CydeTia.Models.Envelope extent, int level)
    {
        double tileSpan = Resolution(level) * TileSize;
        int last = (1 << level) - 1;
        int minColumn = TileIndex((extent.xmin + OriginShift) / tileSpan, last);
        int maxColumn = TileIndex((extent.xmax + OriginShift) / tileSpan, last);
        int minRow = TileIndex((OriginShift - extent.ymax) / tileSpan, last);
        int maxRow = TileIndex((OriginShift - extent.ymin) / tileSpan, last);
        return Tuple.Create(Tuple.Create(minColumn, maxColumn), Tuple.Create(minRow, maxRow));
    }

    // The global pixel position (from the north-west corner of the world) of a point in metres at a zoom level.
    internal static void ToPixel(double x, double y, int zoom, out int pixelX, out int pixelY)
    {
        double resolution = Resolution(zoom);
        pixelX = (int)Math.Round((x + OriginShift) / resolution);
        pixelY = (int)Math.Round((OriginShift - y) / resolution);
    }

    private static int TileIndex(double position, int last)
    {
        return Math.Max(0, Math.Min(last, (int)Math.Floor(position)));
    }
}
