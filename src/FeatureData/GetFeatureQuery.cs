/*
 * Translates WFS GetFeature requests for a layer in both directions. Restrict walks the parsed
 * filter tree recursively into one NHibernate criterion. Property names are resolved against the
 * layer's fields and id field. Literals are converted to the mapped property type taken from the
 * session factory's class metadata. Filter geometries are read from GML and reprojected into the
 * stored reference. ToFeature runs independently per result row, building a standalone XmlElement
 * whose children follow the query's PropertyName selection.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using CydeTia.Configs;
using CydeTia.MyWFS;
using Localization;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.GML2;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Metadata;
using NHibernate.Spatial.Criterion;
using NHibernate.Type;

namespace FeatureData
{
    // The two ends of a WFS GetFeature query on a layer: its ogc:Filter (Filter Encoding 1.1 as read into the CydeTia.MyWFS
    // operator types) as criteria on the layer's entity, and a row as a GML feature of the type DescribeFeatureType gives
    // (FeatureResponseBuilder.BuildFeatureSchema: the fields, then the geometry as SfGeometry).
    // Geometries stay as stored (Web Mercator, 102100); a filter geometry with another srsName is reprojected to it.
    // A filter this cannot read throws ArgumentException, which the controller answers with an exception report.
    internal static class GetFeatureQuery
    {
        /// <summary>
        /// The SRID stamped on every filter geometry and passed to the BBOX restriction.
        /// </summary>
        private const int StoredSrid = 102100;

        internal static void Restrict(ICriteria criteria, QueryType query, LayerConfig layer, ISessionFactory sessionFactory)
        {
            // With no filter the criteria are left as they are, so every row of the layer matches.
            if (query.Filter != null)
            {
                // The class metadata is looked up by the layer name, which must therefore be the
                // mapped entity name; Value needs it to type literals.
                criteria.Add(ToCriterion(query.Filter.Item, query.Filter.ItemElementName, layer, sessionFactory.GetClassMetadata(layer.Name)));
            }
        }

        private static ICriterion ToCriterion(object op, ItemChoiceType4 name, LayerConfig layer, IClassMetadata metadata)
        {
            switch (name)
            {
                case ItemChoiceType4.And:
                case ItemChoiceType4.Or:
                    var logic = (BinaryLogicOpType)op;
                    Junction junction = name == ItemChoiceType4.And ? (Junction)Restrictions.Conjunction() : Restrictions.Disjunction();
                    // Items and ItemsElementName are parallel arrays: the name at index i tells
                    // how to read the operand at i, and each operand may itself be a nested
                    // junction.
                    for (int i = 0; i < logic.Items.Length; i++)
                    {
                        junction.Add(ToCriterion(logic.Items[i], logic.ItemsElementName[i], layer, metadata));
                    }
                    return junction;
                case ItemChoiceType4.Not:
                    var not = (UnaryLogicOpType)op;
                    return Restrictions.Not(ToCriterion(not.Item, not.ItemElementName, layer, metadata));
                case ItemChoiceType4.PropertyIsEqualTo:
                case ItemChoiceType4.PropertyIsNotEqualTo:
                case ItemChoiceType4.PropertyIsLessThan:
                case ItemChoiceType4.PropertyIsGreaterThan:
                case ItemChoiceType4.PropertyIsLessThanOrEqualTo:
                case ItemChoiceType4.PropertyIsGreaterThanOrEqualTo:
                    return Compare(name, (BinaryComparisonOpType)op, layer, metadata);
                case ItemChoiceType4.PropertyIsLike:
                    var like = (PropertyIsLikeType)op;
                    // MatchMode.Exact keeps the translated pattern as written, with '\\' as its
                    // escape; the last argument makes the match case-insensitive when matchCase is
                    // false.
                    return new LikeExpression(Property(like.PropertyName, layer), LikePattern(like), MatchMode.Exact, '\\', !like.matchCase);
                case ItemChoiceType4.PropertyIsNull:
                    return Restrictions.IsNull(Property(((PropertyIsNullType)op).PropertyName, layer));
                case ItemChoiceType4.PropertyIsBetween:
                    var between = (PropertyIsBetweenType)op;
                    string property = Property(between.expression as PropertyNameType, layer);
                    // Both bounds go through Value, so they are typed like the property; a missing
                    // bound literal becomes null text.
                    return Restrictions.Between(property, Value(between.LowerBoundary.Item as LiteralType, property, metadata),
                        Value(between.UpperBoundary.expression as LiteralType, property, metadata));
                case ItemChoiceType4.BBOX:
                    var box = (BBOXType)op;
                    // Only the envelope of the filter geometry is used here, whatever its shape.
                    return SpatialRestrictions.Filter(layer.GeoField, ReadGeometry(box.Item).EnvelopeInternal, StoredSrid);
                case ItemChoiceType4.DWithin:
                case ItemChoiceType4.Beyond:
                    var buffer = (DistanceBufferType)op;
                    // The distance is used as given, in no converted unit; a missing Distance
                    // passes null to Number, which throws ArgumentException.
                    ICriterion within = SpatialRestrictions.IsWithinDistance(layer.GeoField, ReadGeometry(buffer.Item),
                        Number(buffer.Distance == null ? null : buffer.Distance.Value));
                    // Beyond is the negation of the same within-distance criterion.
                    return name == ItemChoiceType4.DWithin ? within : Restrictions.Not(within);
                case ItemChoiceType4.Equals:
                case ItemChoiceType4.Disjoint:
                case ItemChoiceType4.Touches:
                case ItemChoiceType4.Within:
                case ItemChoiceType4.Overlaps:
                case ItemChoiceType4.Crosses:
                case ItemChoiceType4.Intersects:
                case ItemChoiceType4.Contains:
                    return Relate(name, layer.GeoField, ReadGeometry(((BinarySpatialOpType)op).Item));
                default:
                    // Any other operator, such as the identifier filters, ends up here.
                    throw new ArgumentException("The filter operator " + name + " is not supported.");
            }
        }

        private static ICriterion Compare(ItemChoiceType4 name, BinaryComparisonOpType comparison, LayerConfig layer, IClassMetadata metadata)
        {
            // Only the first PropertyName and first Literal are used; a missing PropertyName
            // becomes an empty name that Property rejects.
            string property = Property(comparison.expression.OfType<PropertyNameType>().FirstOrDefault(), layer);
            object value = Value(comparison.expression.OfType<LiteralType>().FirstOrDefault(), property, metadata);
            switch (name)
            {
                case ItemChoiceType4.PropertyIsEqualTo:
                    return comparison.matchCase ? Restrictions.Eq(property, value) : Restrictions.Eq(property, value).IgnoreCase();
                case ItemChoiceType4.PropertyIsNotEqualTo:
                    // Not-equal negates the same equality, case-insensitive when matchCase is
                    // false.
                    return Restrictions.Not(comparison.matchCase ? Restrictions.Eq(property, value) : Restrictions.Eq(property, value).IgnoreCase());
                case ItemChoiceType4.PropertyIsLessThan:
                    return Restrictions.Lt(property, value);
                case ItemChoiceType4.PropertyIsGreaterThan:
                    return Restrictions.Gt(property, value);
                case ItemChoiceType4.PropertyIsLessThanOrEqualTo:
                    return Restrictions.Le(property, value);
                // ToCriterion sends only the six comparison names here, so the default is
                // PropertyIsGreaterThanOrEqualTo.
                default:
                    return Restrictions.Ge(property, value);
            }
        }

        private static ICriterion Relate(ItemChoiceType4 name, string geoField, Geometry geometry)
        {
            switch (name)
            {
                case ItemChoiceType4.Equals:
                    return SpatialRestrictions.Eq(geoField, geometry);
                case ItemChoiceType4.Disjoint:
                    return SpatialRestrictions.Disjoint(geoField, geometry);
                case ItemChoiceType4.Touches:
                    return SpatialRestrictions.Touches(geoField, geometry);
                case ItemChoiceType4.Within:
                    return SpatialRestrictions.Within(geoField, geometry);
                case ItemChoiceType4.Overlaps:
                    return SpatialRestrictions.Overlaps(geoField, geometry);
                case ItemChoiceType4.Crosses:
                    return SpatialRestrictions.Crosses(geoField, geometry);
                case ItemChoiceType4.Intersects:
                    return SpatialRestrictions.Intersects(geoField, geometry);
                default:
                    // ToCriterion sends only the eight relation names here, so the default is
                    // Contains.
                    return SpatialRestrictions.Contains(geoField, geometry);
            }
        }

        // A property of the layer by its local name (a prefix or a path before it is dropped).
        private static string Property(PropertyNameType propertyName, LayerConfig layer)
        {
            string name = propertyName == null || propertyName.Text == null ? string.Empty : string.Concat(propertyName.Text).Trim();
            // Keeps the text after the last '/' or ':'; for "app:roads/name" that is index 9 + 1,
            // giving "name"; with neither character, max(-1, -1) + 1 = 0 keeps the whole name.
            name = name.Substring(Math.Max(name.LastIndexOf('/'), name.LastIndexOf(':')) + 1);
            // Matching ignores case, but the layer's own spelling of the field is returned, since
            // criteria need the mapped name.
            string property = layer.Fields.Select(f => f.Name).Concat(new[] { layer.IdField })
                .FirstOrDefault(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase));
            if (property == null)
            {
                throw new ArgumentException("The layer " + layer.Name + " has no property '" + name + "'.");
            }
            return property;
        }

        // A literal as a value of the property's mapped type.
        private static object Value(LiteralType literal, string property, IClassMetadata metadata)
        {
            string text = literal == null || literal.Text == null ? null : string.Concat(literal.Text);
            // The identifier is not among the metadata's properties, so its type comes from
            // IdentifierType.
            IType type = property == metadata.IdentifierPropertyName ? metadata.IdentifierType : metadata.GetPropertyType(property);
            try
            {
                // Null text converts to null for reference types but throws InvalidCastException
                // for value types, which is reported below as an unusable value.
                return Convert.ChangeType(text, type.ReturnedClass, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new ArgumentException("'" + text + "' is not a value of " + property + ".");
            }
        }

        private static double Number(string text)
        {
            double number;
            // Invariant culture with NumberStyles.Float accepts "1.5" and "2e3" but rejects "1,5".
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new ArgumentException("'" + text + "' is not a number.");
            }
            return number;
        }

        // PropertyIsLike's wildCard, singleChar and escapeChar as SQL LIKE's %, _ and \.
        private static string LikePattern(PropertyIsLikeType like)
        {
            string text = like.Literal == null || like.Literal.Text == null ? string.Empty : string.Concat(like.Literal.Text);
            var pattern = new StringBuilder();
            // Traced with wildCard "*", singleChar ".", escapeChar "!" and literal "a*b!*c%": this
            // gives "a%b*c\%", because the escaped "*" stays literal and the bare "%" is escaped
            // for LIKE.
            for (int i = 0; i < text.Length; i++)
            {
                string c = text[i].ToString();
                // An escape character in the last position has nothing to escape, so it is handled
                // like any other character.
                if (c == like.escapeChar && i + 1 < text.Length)
                {
                    c = text[++i].ToString();
                }
                else if (c == like.wildCard)
                {
                    pattern.Append('%');
                    continue;
                }
                else if (c == like.singleChar)
                {
                    pattern.Append('_');
                    continue;
                }
                // SQL LIKE's own special characters in the literal are escaped with '\\', matching
                // the escape passed to LikeExpression.
                pattern.Append(c == "%" || c == "_" || c == "\\" ? "\\" + c : c);
            }
            return pattern.ToString();
        }

        // A filter's GML geometry or gml:Envelope (lowerCorner, upperCorner), in the stored spatial reference.
        private static Geometry ReadGeometry(XmlElement element)
        {
            if (element == null)
            {
                throw new ArgumentException("The spatial operator has no geometry.");
            }
            Geometry geometry;
            try
            {
                if (element.LocalName == "Envelope")
                {
                    // Each corner is a whitespace-separated "x y"; a corner with fewer than two
                    // numbers throws IndexOutOfRangeException, which the catch below reports as
                    // unreadable.
                    double[] lower = Position(element, "lowerCorner"), upper = Position(element, "upperCorner");
                    // Envelope takes x1, x2, y1, y2, so the corners are paired by axis: lower and
                    // upper x, then lower and upper y.
                    geometry = new GeometryFactory().ToGeometry(new Envelope(lower[0], upper[0], lower[1], upper[1]));
                }
                else
                {
                    var document = new XmlDocument();
                    // The element is imported into a fresh document of its own, so GMLReader sees
                    // the geometry as the document root.
                    document.AppendChild(document.ImportNode(element, true));
                    geometry = new GMLReader().Read(document);
                }
            }
            catch (Exception e)
            {
                throw new ArgumentException("The filter's geometry can not be read: " + e.Message);
            }
            // The EPSG code is taken as the trailing digits of srsName: both "EPSG:4326" and
            // "urn:ogc:def:crs:EPSG::4326" give 4326; a missing srsName is read as "" and the
            // geometry is taken as already stored.
            Match code = Regex.Match(element.GetAttribute("srsName"), @"(\d+)\s*$");
            // The listed codes are treated as the stored reference and skip reprojection.
            if (code.Success && !new[] { "102100", "3857", "900913", "102113" }.Contains(code.Groups[1].Value))
            {
                var transformation = CoordinateTransformFactory.CreateTransform("EPSG:" + code.Groups[1].Value, "EPSG:3857");
                foreach (Coordinate coordinate in geometry.Coordinates)
                {
                    double x = coordinate.X, y = coordinate.Y;
                    CoordinateTransformFactory.TransformPoint(ref x, ref y, transformation, false);
                    coordinate.X = x;
                    coordinate.Y = y;
                }
                // Tells NetTopologySuite the coordinates changed, so a cached envelope is
                // recomputed.
                geometry.GeometryChanged();
            }
            // Set after reprojection or not, so every filter geometry reaches the criteria with
            // the stored SRID.
            geometry.SRID = StoredSrid;
            return geometry;
        }

        private static double[] Position(XmlElement envelope, string corner)
        {
            XmlNode node = envelope.GetElementsByTagName(corner, envelope.NamespaceURI).Item(0);
            // Null separators split on any whitespace; each token must pass Number.
            return (node == null ? string.Empty : node.InnerText).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
        }

        // A row as a feature: <layer gml:id="layer.id"> with the query's wfs:PropertyNames (all when none), SfGeometry in GML.
        internal static XmlElement ToFeature(Hashtable row, LayerConfig layer, QueryType query)
        {
            // The feature namespace and the geometry element name both come from string resources,
            // which DescribeFeatureType's schema must share.
            string ns = StringResources.GetString2(25558), geometryName = StringResources.GetString2(26152);
            var document = new XmlDocument();
            XmlElement feature = document.CreateElement(layer.Name, ns);
            // The gml:id is the layer name, a dot, and the row's id value, for example "roads.42".
            feature.SetAttribute("id", Namespaces.GML_NAMESPACE, layer.Name + "." + row[layer.IdField]);
            // Null attributes are left out entirely rather than written as empty elements.
            foreach (var field in layer.Fields.Where(f => Selected(query, f.Name) && row[f.Name] != null))
            {
                object value = row[field.Name];
                // DateTime values use XML round-trip form, and the rest use invariant culture, so
                // numbers keep "." as the decimal point.
                feature.AppendChild(document.CreateElement(field.Name, ns)).InnerText = value is DateTime
                    ? XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            var geometry = row[layer.GeoField] as Geometry;
            // The geometry is written when the query names either the schema's geometry element or
            // the layer's geometry column.
            if (geometry != null && (Selected(query, geometryName) || Selected(query, layer.GeoField)))
            {
                XmlNode shape = feature.AppendChild(document.CreateElement(geometryName, ns));
                // The writer appends under the shape element, and disposing it completes the
                // written GML.
                using (XmlWriter writer = shape.CreateNavigator().AppendChild())
                {
                    new GMLWriter().Write(geometry, writer);
                }
            }
            return feature;
        }

        private static bool Selected(QueryType query, string name)
        {
            // Requested names lose any prefix before the last ':' and compare case-insensitively;
            // with no names at all, every property is selected.
            return query.PropertyName == null || query.PropertyName.Count == 0
                || query.PropertyName.Any(p => string.Equals(p.Substring(p.LastIndexOf(':') + 1).Trim(), name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
