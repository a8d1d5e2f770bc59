// Stand-in for the tile-cache library GeoCache (GeoCache.Core / GeoCache.Caches.Disk / GeoCache.Extensions.Base), not served here:
// tiles of a named layer kept as files on disk, one file per layer/zoom/x/y (TileCache's disk layout).
using System;
using System.Globalization;
using System.IO;
using GeoCache.Core;

namespace GeoCache.Core
{
    /// <summary>A cached layer: its name is the cache folder, its extension the tile file type.</summary>
    public interface ILayer
    {
        string Name { get; }
        string Extension { get; }
    }

    /// <summary>One tile of a layer: column X, row Y, zoom level Z.</summary>
    public interface ITile
    {
        ILayer Layer { get; }
        double X { get; }
        double Y { get; }
        int Z { get; }
    }

    public interface ICache
    {
        /// <summary>The cached bytes of the tile, or null when it is not cached.</summary>
        byte[] Get(ITile tile);

        /// <summary>Stores the tile's bytes and returns them.</summary>
        byte[] Set(ITile tile, byte[] data);
    }
}

namespace GeoCache.Caches.Disk
{
    /// <summary>
    /// Tiles as files under BaseDir: &lt;BaseDir&gt;/&lt;layer name&gt;/&lt;zz&gt;/&lt;xxx&gt;/&lt;xxx&gt;/&lt;xxx&gt;/&lt;yyy&gt;/&lt;yyy&gt;/&lt;yyy&gt;.&lt;extension&gt;
    /// (zoom with two digits, x and y split in groups of three digits).
    /// </summary>
    public class DiskCache : ICache
    {
        private string baseDir;

        /// <summary>The cache root. Backslashes count as folder separators on every platform, as on Windows.</summary>
        public string BaseDir
        {
            get { return baseDir; }
            set { baseDir = value == null ? null : value.Replace('\\', Path.DirectorySeparatorChar); }
        }

        public byte[] Get(ITile tile)
        {
            var path = GetKey(tile);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public byte[] Set(ITile tile, byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            var path = GetKey(tile);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // write aside, then move into place, so a reader never sees half a tile
            var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllBytes(temp, data);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.Move(temp, path);
            return data;
        }

        private string GetKey(ITile tile)
        {
            if (tile == null)
            {
                throw new ArgumentNullException(nameof(tile));
            }
            if (string.IsNullOrEmpty(baseDir))
            {
                throw new InvalidOperationException("DiskCache.BaseDir is not set.");
            }
            if (tile.Layer == null || string.IsNullOrEmpty(tile.Layer.Name))
            {
                throw new ArgumentException("The tile has no layer name.", nameof(tile));
            }
            var x = (long)tile.X;
            var y = (long)tile.Y;
            var layerDir = tile.Layer.Name.Replace('\\', Path.DirectorySeparatorChar).TrimStart('/', Path.DirectorySeparatorChar);
            return Path.Combine(
                baseDir,
                layerDir,
                tile.Z.ToString("00", CultureInfo.InvariantCulture),
                (x / 1000000).ToString("000", CultureInfo.InvariantCulture),
                (x / 1000 % 1000).ToString("000", CultureInfo.InvariantCulture),
                (x % 1000).ToString("000", CultureInfo.InvariantCulture),
                (y / 1000000).ToString("000", CultureInfo.InvariantCulture),
                (y / 1000 % 1000).ToString("000", CultureInfo.InvariantCulture),
                (y % 1000).ToString("000", CultureInfo.InvariantCulture) + "." + tile.Layer.Extension);
        }
    }
}

namespace GeoCache.Extensions.Base
{
    /// <summary>
    /// A layer whose tiles are cached under its name. Tiles are stored with the "jpeg" extension
    /// (the project counts a level's cached tiles as *.jpeg files).
    /// </summary>
    public class MetaLayer : ILayer
    {
        public MetaLayer(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }
            Name = name;
        }

        public string Name { get; }

        public virtual string Extension => "jpeg";
    }

    public class Tile : ITile
    {
        public Tile(ILayer layer, double x, double y, int z)
        {
            Layer = layer ?? throw new ArgumentNullException(nameof(layer));
            X = x;
            Y = y;
            Z = z;
        }

        public ILayer Layer { get; }
        public double X { get; }
        public double Y { get; }
        public int Z { get; }
    }
}
