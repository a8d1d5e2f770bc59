// Stand-in for GeoJSON.Net (GeoJSON.Net.Geometry / GeoJSON.Net.Feature, the 1.x API with Position/IPosition), not served here:
// the geometry and feature classes the project builds, serialized by Newtonsoft.Json as RFC 7946 GeoJSON (type / coordinates / properties / id).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GeoJSON.Net
{
    /// <summary>
    /// GeoJSON.Net's type enum also has MultiPoint and GeometryCollection; this stub lacks both, so
    /// neither geometry can be built or written here.
    /// </summary>
    public enum GeoJSONObjectType
    {
        Point,
        LineString,
        Polygon,
        MultiLineString,
        MultiPolygon,
        Feature,
        FeatureCollection
    }

    /// <summary>Base of every GeoJSON object: carries the "type" member.</summary>
    public abstract class GeoJSONObject
    {
        [JsonProperty("type", Order = -2, Required = Required.Always, DefaultValueHandling = DefaultValueHandling.Include)]
        [JsonConverter(typeof(StringEnumConverter))]
        public abstract GeoJSONObjectType Type { get; }
    }

    /// <summary>Writes coordinates as nested JSON arrays of [longitude, latitude(, altitude)].</summary>
    internal sealed class CoordinatesConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(IPosition).IsAssignableFrom(objectType) || typeof(IEnumerable).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Reading always throws in this stub, so these coordinates can only be serialized.
        /// GeoJSON.Net's converters also read GeoJSON text back into geometry objects.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("GeoJSON coordinates are only written.");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Write(writer, value);
        }

        private static void Write(JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNull();
                    break;
                case IPosition position:
                    writer.WriteStartArray();
                    writer.WriteValue(position.Longitude);
                    writer.WriteValue(position.Latitude);
                    if (position.Altitude.HasValue)
                    {
                        writer.WriteValue(position.Altitude.Value);
                    }
                    writer.WriteEndArray();
                    break;
                case LineString line:
                    Write(writer, line.Coordinates);
                    break;
                case Polygon polygon:
                    Write(writer, polygon.Coordinates);
                    break;
                case IEnumerable items:
                    writer.WriteStartArray();
                    foreach (var item in items)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    throw new JsonSerializationException("Not a GeoJSON coordinate: " + value.GetType());
            }
        }
    }
}

namespace GeoJSON.Net.Geometry
{
    public interface IPosition
    {
        double Latitude { get; }
        double Longitude { get; }
        double? Altitude { get; }
    }

    public interface IGeometryObject
    {
        GeoJSONObjectType Type { get; }
    }

    /// <summary>A position given as latitude, longitude (written to JSON as [longitude, latitude]).</summary>
    public class Position : IPosition
    {
        public Position(double latitude, double longitude, double? altitude = null)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public double? Altitude { get; }

        /// <summary>A position from a GeoJSON coordinate array: [longitude, latitude(, altitude)].</summary>
        internal static IPosition FromCoordinates(IEnumerable<double> coordinates)
        {
            if (coordinates == null)
            {
                throw new ArgumentNullException(nameof(coordinates));
            }
            var values = coordinates.ToList();
            if (values.Count < 2)
            {
                throw new ArgumentOutOfRangeException(nameof(coordinates), "A position needs at least longitude and latitude.");
            }
            return new Position(values[1], values[0], values.Count > 2 ? values[2] : (double?)null);
        }
    }

    public class Point : GeoJSONObject, IGeometryObject
    {
        public Point(IPosition coordinates)
        {
            Coordinates = coordinates ?? throw new ArgumentNullException(nameof(coordinates));
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.Point;

        [JsonProperty("coordinates", Required = Required.Always)]
        [JsonConverter(typeof(CoordinatesConverter))]
        public IPosition Coordinates { get; }
    }

    public class LineString : GeoJSONObject, IGeometryObject
    {
        public LineString(IEnumerable<IEnumerable<double>> coordinates)
            : this(coordinates?.Select(Position.FromCoordinates) ?? throw new ArgumentNullException(nameof(coordinates)))
        {
        }

        private LineString(IEnumerable<IPosition> coordinates)
        {
            // This stub accepts a position list of any length, including an empty one.
            // GeoJSON.Net's LineString throws ArgumentOutOfRangeException when it is given fewer
            // than two positions.
            Coordinates = new ReadOnlyCollection<IPosition>((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).ToList());
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.LineString;

        [JsonProperty("coordinates", Required = Required.Always)]
        [JsonConverter(typeof(CoordinatesConverter))]
        public ReadOnlyCollection<IPosition> Coordinates { get; }
    }

    public class MultiLineString : GeoJSONObject, IGeometryObject
    {
        public MultiLineString(IEnumerable<IEnumerable<IEnumerable<double>>> coordinates)
            : this((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).Select(line => new LineString(line)))
        {
        }

        private MultiLineString(IEnumerable<LineString> coordinates)
        {
            Coordinates = new ReadOnlyCollection<LineString>((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).ToList());
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.MultiLineString;

        [JsonProperty("coordinates", Required = Required.Always)]
        [JsonConverter(typeof(CoordinatesConverter))]
        public ReadOnlyCollection<LineString> Coordinates { get; }
    }

    /// <summary>A polygon: the first ring is the exterior ring, the others are holes.</summary>
    public class Polygon : GeoJSONObject, IGeometryObject
    {
        public Polygon(IEnumerable<LineString> coordinates)
        {
            // The rings are stored without any check here. GeoJSON.Net's Polygon throws
            // ArgumentException unless every ring is closed and has at least four positions.
            Coordinates = new ReadOnlyCollection<LineString>((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).ToList());
        }

        public Polygon(IEnumerable<IEnumerable<IEnumerable<double>>> coordinates)
            : this((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).Select(ring => new LineString(ring)))
        {
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.Polygon;

        [JsonProperty("coordinates", Required = Required.Always)]
        [JsonConverter(typeof(CoordinatesConverter))]
        public ReadOnlyCollection<LineString> Coordinates { get; }
    }

    public class MultiPolygon : GeoJSONObject, IGeometryObject
    {
        private MultiPolygon(IEnumerable<Polygon> polygons)
        {
            Coordinates = new ReadOnlyCollection<Polygon>((polygons ?? throw new ArgumentNullException(nameof(polygons))).ToList());
        }

        public MultiPolygon(IEnumerable<IEnumerable<IEnumerable<IEnumerable<double>>>> coordinates)
            : this((coordinates ?? throw new ArgumentNullException(nameof(coordinates))).Select(polygon => new Polygon(polygon)))
        {
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;

        [JsonProperty("coordinates", Required = Required.Always)]
        [JsonConverter(typeof(CoordinatesConverter))]
        public ReadOnlyCollection<Polygon> Coordinates { get; }
    }
}

namespace GeoJSON.Net.Feature
{
    public class Feature : GeoJSONObject
    {
        public Feature(IGeometryObject geometry, IDictionary<string, object> properties = null, string id = null)
        {
            Geometry = geometry;
            Properties = properties ?? new Dictionary<string, object>();
            Id = id;
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.Feature;

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; }

        [JsonProperty("geometry", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Include)]
        public IGeometryObject Geometry { get; }

        [JsonProperty("properties", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Include)]
        public IDictionary<string, object> Properties { get; }
    }

    public class FeatureCollection : GeoJSONObject
    {
        public FeatureCollection(List<Feature> features)
        {
            Features = features ?? throw new ArgumentNullException(nameof(features));
        }

        public override GeoJSONObjectType Type => GeoJSONObjectType.FeatureCollection;

        [JsonProperty("features", Required = Required.Always)]
        public List<Feature> Features { get; }
    }
}
