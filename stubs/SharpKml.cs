// Stand-in for SharpKml (SharpKml.Base / SharpKml.Dom / SharpKml.Dom.Atom / SharpKml.Engine), not served by any registry here:
// the KML DOM members the project calls, written out as real KML 2.2 (System.Xml.Linq) and zipped into KMZ (System.IO.Compression).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SharpKml.Base
{
    /// <summary>Base of every KML element; knows how to write itself as KML XML.</summary>
    public abstract class Element
    {
        internal static readonly XNamespace KmlNs = "http://www.opengis.net/kml/2.2";
        internal static readonly XNamespace AtomNs = "http://www.w3.org/2005/Atom";

        internal abstract XElement ToXml();

        internal static string Format(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static string Format(bool value)
        {
            return value ? "1" : "0";
        }

        internal static string Format(Uri value)
        {
            return value.OriginalString;
        }

        internal static void AddValue(XElement parent, string name, string value)
        {
            if (value != null)
            {
                parent.Add(new XElement(KmlNs + name, value));
            }
        }

        internal static void AddValue(XElement parent, string name, double? value)
        {
            if (value.HasValue)
            {
                parent.Add(new XElement(KmlNs + name, Format(value.Value)));
            }
        }

        internal static void AddValue(XElement parent, string name, bool? value)
        {
            if (value.HasValue)
            {
                parent.Add(new XElement(KmlNs + name, Format(value.Value)));
            }
        }

        internal static void AddValue(XElement parent, string name, int? value)
        {
            if (value.HasValue)
            {
                parent.Add(new XElement(KmlNs + name, value.Value.ToString(CultureInfo.InvariantCulture)));
            }
        }

        internal static void AddChild(XElement parent, Element child)
        {
            if (child != null)
            {
                parent.Add(child.ToXml());
            }
        }

        /// <summary>Text that holds markup goes out as CDATA, like HTML balloon content.</summary>
        internal static XNode TextNode(string text)
        {
            if (text.IndexOfAny(new[] { '<', '>', '&' }) >= 0 && !text.Contains("]]>"))
            {
                return new XCData(text);
            }
            return new XText(text);
        }
    }

    /// <summary>Writes an element tree as a KML document.</summary>
    public sealed class Serializer
    {
        public string Xml { get; private set; }

        public void Serialize(Element root)
        {
            if (root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true,
                NewLineHandling = NewLineHandling.Entitize
            };
            var builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>").Append('\n');
            using (var writer = XmlWriter.Create(builder, settings))
            {
                root.ToXml().WriteTo(writer);
            }
            Xml = builder.ToString();
        }
    }

    /// <summary>A KML colour, written as aabbggrr.</summary>
    public struct Color32
    {
        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            Alpha = alpha;
            Blue = blue;
            Green = green;
            Red = red;
        }

        public byte Alpha { get; }
        public byte Blue { get; }
        public byte Green { get; }
        public byte Red { get; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:x2}{1:x2}{2:x2}{3:x2}", Alpha, Blue, Green, Red);
        }
    }

    /// <summary>A geographic position (degrees, metres).</summary>
    public sealed class Vector
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }

        internal string ToKmlTuple()
        {
            var tuple = Element.Format(Longitude) + "," + Element.Format(Latitude);
            if (Altitude.HasValue)
            {
                tuple += "," + Element.Format(Altitude.Value);
            }
            return tuple;
        }
    }
}

namespace SharpKml.Dom
{
    using SharpKml.Base;

    public abstract class KmlObject : Element
    {
        public string Id { get; set; }

        internal XElement Create(string name)
        {
            var element = new XElement(KmlNs + name);
            if (!string.IsNullOrEmpty(Id))
            {
                element.SetAttributeValue("id", Id);
            }
            return element;
        }
    }

    /// <summary>The root kml element.</summary>
    public sealed class Kml : Element
    {
        public Feature Feature { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "kml", new XAttribute(XNamespace.Xmlns + "atom", AtomNs.NamespaceName));
            AddChild(element, Feature);
            return element;
        }
    }

    public abstract class Feature : KmlObject
    {
        private readonly List<StyleSelector> styles = new List<StyleSelector>();

        public string Name { get; set; }
        public bool? Open { get; set; }
        public Atom.Link AtomLink { get; set; }
        public Snippet Snippet { get; set; }
        public Description Description { get; set; }
        public Uri StyleUrl { get; set; }
        public Region Region { get; set; }
        public ExtendedData ExtendedData { get; set; }
        public IEnumerable<StyleSelector> Styles => styles;

        public void AddStyle(StyleSelector style)
        {
            if (style == null)
            {
                throw new ArgumentNullException(nameof(style));
            }
            styles.Add(style);
        }

        /// <summary>The Feature children, in the order of the KML 2.2 schema.</summary>
        internal XElement CreateFeature(string name)
        {
            var element = Create(name);
            AddValue(element, "name", Name);
            AddValue(element, "open", Open);
            AddChild(element, AtomLink);
            AddChild(element, Snippet);
            AddChild(element, Description);
            if (StyleUrl != null)
            {
                AddValue(element, "styleUrl", Format(StyleUrl));
            }
            foreach (var style in styles)
            {
                AddChild(element, style);
            }
            AddChild(element, Region);
            AddChild(element, ExtendedData);
            return element;
        }
    }

    public abstract class Container : Feature
    {
        private readonly List<Feature> features = new List<Feature>();

        public IEnumerable<Feature> Features => features;

        public void AddFeature(Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException(nameof(feature));
            }
            features.Add(feature);
        }

        internal XElement CreateContainer(string name)
        {
            var element = CreateFeature(name);
            foreach (var feature in features)
            {
                AddChild(element, feature);
            }
            return element;
        }
    }

    public sealed class Document : Container
    {
        internal override XElement ToXml()
        {
            return CreateContainer("Document");
        }
    }

    public sealed class Placemark : Feature
    {
        public Geometry Geometry { get; set; }

        internal override XElement ToXml()
        {
            var element = CreateFeature("Placemark");
            AddChild(element, Geometry);
            return element;
        }
    }

    public sealed class NetworkLink : Feature
    {
        /// <summary>
        /// Only the Feature children are written, since this class has no Link; the element
        /// therefore names nothing to load, unlike SharpKml's NetworkLink, which carries a Link
        /// with its href.
        /// </summary>
        internal override XElement ToXml()
        {
            return CreateFeature("NetworkLink");
        }
    }

    public abstract class Overlay : Feature
    {
        public int? DrawOrder { get; set; }
        public Icon Icon { get; set; }

        internal XElement CreateOverlay(string name)
        {
            var element = CreateFeature(name);
            AddValue(element, "drawOrder", DrawOrder);
            AddChild(element, Icon);
            return element;
        }
    }

    public sealed class GroundOverlay : Overlay
    {
        /// <summary>
        /// No color, LatLonBox or altitude is written here, so the image gets no placement on the
        /// ground; SharpKml's GroundOverlay carries these through its Color, Bounds and Altitude
        /// members.
        /// </summary>
        internal override XElement ToXml()
        {
            return CreateOverlay("GroundOverlay");
        }
    }

    public sealed class Icon : KmlObject
    {
        public Uri Href { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Icon");
            if (Href != null)
            {
                AddValue(element, "href", Format(Href));
            }
            return element;
        }
    }

    public sealed class Region : KmlObject
    {
        public LatLonAltBox LatLonAltBox { get; set; }
        public Lod LevelOfDetail { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Region");
            AddChild(element, LatLonAltBox);
            AddChild(element, LevelOfDetail);
            return element;
        }
    }

    public sealed class LatLonAltBox : KmlObject
    {
        public double? North { get; set; }
        public double? South { get; set; }
        public double? East { get; set; }
        public double? West { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("LatLonAltBox");
            AddValue(element, "north", North);
            AddValue(element, "south", South);
            AddValue(element, "east", East);
            AddValue(element, "west", West);
            return element;
        }
    }

    public sealed class Lod : KmlObject
    {
        public double? MinimumPixels { get; set; }
        public double? MaximumPixels { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Lod");
            AddValue(element, "minLodPixels", MinimumPixels);
            AddValue(element, "maxLodPixels", MaximumPixels);
            return element;
        }
    }

    public sealed class Snippet : Element
    {
        public string Text { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "Snippet");
            if (Text != null)
            {
                element.Add(TextNode(Text));
            }
            return element;
        }
    }

    public sealed class Description : Element
    {
        public string Text { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "description");
            if (Text != null)
            {
                element.Add(TextNode(Text));
            }
            return element;
        }
    }

    public sealed class ExtendedData : Element
    {
        private readonly List<Data> data = new List<Data>();

        public IEnumerable<Data> Data => data;

        public void AddData(Data value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            data.Add(value);
        }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "ExtendedData");
            foreach (var item in data)
            {
                AddChild(element, item);
            }
            return element;
        }
    }

    public sealed class Data : KmlObject
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Value { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Data");
            if (Name != null)
            {
                element.SetAttributeValue("name", Name);
            }
            if (DisplayName != null)
            {
                element.Add(new XElement(KmlNs + "displayName", TextNode(DisplayName)));
            }
            element.Add(new XElement(KmlNs + "value", Value ?? string.Empty));
            return element;
        }
    }

    public abstract class StyleSelector : KmlObject
    {
    }

    /// <summary>
    /// Only icon, line and polygon styles are written; SharpKml's Style also carries Label, Balloon
    /// and List styles.
    /// </summary>
    public sealed class Style : StyleSelector
    {
        public IconStyle Icon { get; set; }
        public LineStyle Line { get; set; }
        public PolygonStyle Polygon { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Style");
            AddChild(element, Icon);
            AddChild(element, Line);
            AddChild(element, Polygon);
            return element;
        }
    }

    public enum ColorMode
    {
        Normal,
        Random
    }

    public abstract class ColorStyle : KmlObject
    {
        public Color32? Color { get; set; }
        public ColorMode? ColorMode { get; set; }

        internal XElement CreateColorStyle(string name)
        {
            var element = Create(name);
            if (Color.HasValue)
            {
                AddValue(element, "color", Color.Value.ToString());
            }
            if (ColorMode.HasValue)
            {
                AddValue(element, "colorMode", ColorMode.Value == Dom.ColorMode.Random ? "random" : "normal");
            }
            return element;
        }
    }

    public sealed class LineStyle : ColorStyle
    {
        internal override XElement ToXml()
        {
            return CreateColorStyle("LineStyle");
        }
    }

    public sealed class PolygonStyle : ColorStyle
    {
        public bool? Fill { get; set; }
        public bool? Outline { get; set; }

        internal override XElement ToXml()
        {
            var element = CreateColorStyle("PolyStyle");
            AddValue(element, "fill", Fill);
            AddValue(element, "outline", Outline);
            return element;
        }
    }

    /// <summary>
    /// Only the colour and the icon link are written; SharpKml's IconStyle also has Scale, Heading
    /// and Hotspot.
    /// </summary>
    public sealed class IconStyle : ColorStyle
    {
        public IconLink Icon { get; set; }

        internal override XElement ToXml()
        {
            var element = CreateColorStyle("IconStyle");
            AddChild(element, Icon);
            return element;
        }

        /// <summary>The icon image of an IconStyle.</summary>
        public sealed class IconLink : Element
        {
            public IconLink(Uri href)
            {
                Href = href;
            }

            public Uri Href { get; set; }

            internal override XElement ToXml()
            {
                var element = new XElement(KmlNs + "Icon");
                if (Href != null)
                {
                    AddValue(element, "href", Format(Href));
                }
                return element;
            }
        }
    }

    public abstract class Geometry : KmlObject
    {
    }

    public sealed class CoordinateCollection : Element, IEnumerable<Vector>
    {
        private readonly List<Vector> points = new List<Vector>();

        public int Count => points.Count;

        public void Add(Vector item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            points.Add(item);
        }

        public IEnumerator<Vector> GetEnumerator()
        {
            return points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override XElement ToXml()
        {
            return new XElement(KmlNs + "coordinates", string.Join("\n", points.Select(p => p.ToKmlTuple())));
        }
    }

    public sealed class Point : Geometry
    {
        public Vector Coordinate { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("Point");
            if (Coordinate != null)
            {
                element.Add(new XElement(KmlNs + "coordinates", Coordinate.ToKmlTuple()));
            }
            return element;
        }
    }

    public sealed class LineString : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("LineString");
            AddChild(element, Coordinates);
            return element;
        }
    }

    public sealed class LinearRing : Geometry
    {
        public CoordinateCollection Coordinates { get; set; }

        internal override XElement ToXml()
        {
            var element = Create("LinearRing");
            AddChild(element, Coordinates);
            return element;
        }
    }

    public sealed class OuterBoundary : Element
    {
        public LinearRing LinearRing { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "outerBoundaryIs");
            AddChild(element, LinearRing);
            return element;
        }
    }

    public sealed class InnerBoundary : Element
    {
        public LinearRing LinearRing { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(KmlNs + "innerBoundaryIs");
            AddChild(element, LinearRing);
            return element;
        }
    }

    public sealed class Polygon : Geometry
    {
        private readonly List<InnerBoundary> inner = new List<InnerBoundary>();

        public OuterBoundary OuterBoundary { get; set; }
        public IEnumerable<InnerBoundary> InnerBoundary => inner;

        public void AddInnerBoundary(InnerBoundary boundary)
        {
            if (boundary == null)
            {
                throw new ArgumentNullException(nameof(boundary));
            }
            inner.Add(boundary);
        }

        internal override XElement ToXml()
        {
            var element = Create("Polygon");
            AddChild(element, OuterBoundary);
            foreach (var boundary in inner)
            {
                AddChild(element, boundary);
            }
            return element;
        }
    }

    public sealed class MultipleGeometry : Geometry
    {
        private readonly List<Geometry> geometries = new List<Geometry>();

        public void AddGeometry(Geometry geometry)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException(nameof(geometry));
            }
            geometries.Add(geometry);
        }

        internal override XElement ToXml()
        {
            var element = Create("MultiGeometry");
            foreach (var geometry in geometries)
            {
                AddChild(element, geometry);
            }
            return element;
        }
    }
}

namespace SharpKml.Dom.Atom
{
    using SharpKml.Base;

    /// <summary>atom:link of a feature.</summary>
    public sealed class Link : Element
    {
        public Uri Href { get; set; }
        public string Relation { get; set; }
        public string MediaType { get; set; }

        internal override XElement ToXml()
        {
            var element = new XElement(AtomNs + "link");
            if (Href != null)
            {
                element.SetAttributeValue("href", Format(Href));
            }
            if (Relation != null)
            {
                element.SetAttributeValue("rel", Relation);
            }
            if (MediaType != null)
            {
                element.SetAttributeValue("type", MediaType);
            }
            return element;
        }
    }
}

namespace SharpKml.Engine
{
    /// <summary>A parsed KML document.</summary>
    public sealed class KmlFile
    {
        private readonly XDocument document;

        private KmlFile(XDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// In this stub a KmlFile comes only from parsing a stream, and the element tree is not
        /// kept; SharpKml also builds one from a DOM through KmlFile.Create.
        /// </summary>
        public static KmlFile Load(Stream input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            var document = XDocument.Load(input, LoadOptions.None);
            if (document.Root == null || document.Root.Name.LocalName != "kml")
            {
                throw new InvalidOperationException("The stream does not hold a KML document (no root kml element).");
            }
            return new KmlFile(document);
        }

        internal byte[] ToBytes()
        {
            using (var stream = new MemoryStream())
            {
                var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    document.Save(writer);
                }
                return stream.ToArray();
            }
        }
    }

    /// <summary>A KMZ archive: doc.kml plus the files it links to.</summary>
    public sealed class KmzFile
    {
        private const string DefaultKmlName = "doc.kml";
        private readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

        private KmzFile()
        {
        }

        public static KmzFile Create(KmlFile kml)
        {
            if (kml == null)
            {
                throw new ArgumentNullException(nameof(kml));
            }
            var kmz = new KmzFile();
            kmz.files.Add(new KeyValuePair<string, byte[]>(DefaultKmlName, kml.ToBytes()));
            return kmz;
        }

        public void AddFile(string path, byte[] data)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException(nameof(path));
            }
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            var entryName = path.Replace('\\', '/').TrimStart('/');
            if (Path.IsPathRooted(entryName) || entryName.Split('/').Contains(".."))
            {
                throw new ArgumentException("The path must be relative to the archive root.", nameof(path));
            }
            if (files.Any(f => string.Equals(f.Key, entryName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("The archive already holds a file at " + entryName + ".", nameof(path));
            }
            files.Add(new KeyValuePair<string, byte[]>(entryName, data));
        }

        public void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var file in files)
                {
                    var entry = archive.CreateEntry(file.Key, CompressionLevel.Optimal);
                    using (var entryStream = entry.Open())
                    {
                        entryStream.Write(file.Value, 0, file.Value.Length);
                    }
                }
            }
        }
    }
}
