// Stand-in for Mapbox.Vector.Tile (the vector_tile.proto data classes), origin not served here:
// plain data classes with the members the project fills in.
using System.Collections.Generic;

namespace Mapbox.Vector.Tile
{
    public class VectorTile
    {
        public List<VectorTileLayer> Layers { get; set; }

        public enum GeomType
        {
            Unknown = 0,
            Point = 1,
            LineString = 2,
            Polygon = 3
        }
    }

    public class VectorTileLayer
    {
        public string Name { get; set; }
        public List<VectorTileFeature> Features { get; set; }
        public List<string> Keys { get; set; }
        public List<VectorTileValue> Values { get; set; }
    }

    public class VectorTileFeature
    {
        public ulong Id { get; set; }
        public List<uint> Tags { get; set; }
        public VectorTile.GeomType Type { get; set; }
    }

    /// <summary>A tag value of a layer: the attribute as text.</summary>
    public class VectorTileValue
    {
        public string StringValue { get; set; }
    }
}
