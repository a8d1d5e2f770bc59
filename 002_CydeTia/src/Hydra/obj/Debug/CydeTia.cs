/*
 * Maps geometry type names, model geometries and NetTopologySuite geometries to new GeometryWriter
 * converters and to OData EDM spatial kinds, and unknown inputs raise exceptions instead of
 * returning null. PolylineConverter converts polyline models to and from NTS, KML and
 * Microsoft.Spatial forms, reprojects them in batches and draws them; a polyline model is a list
 * of paths, and each path is a list of [x, y] pairs. MultiLineStringConverter builds on it to
 * serve multi-line geometries through GeometryWriter: it reads from NTS or OGR geometry,
 * reprojects when asked, and draws each member line. Batch reprojection depends on coordinates
 * being collected and written back in the same feature, path and point order.
 */
namespace GeometryConversion
{
    using global::System;

    /// <summary>
    /// Holds no state: every member is static and builds a new result or converter on each call.
    /// </summary>
    internal class GeometryTypeHelper {
        /// <summary>
        /// Maps an incoming name to one of three resource strings, and several input names can lead
        /// to the same output. The == comparison is ordinal and case-sensitive, so a name that
        /// differs only in case goes on to the exception.
        /// </summary>
        internal static string ResolveGeometryName(string geometryName) {
            if ((geometryName == Localization.StringResources.GetString2(22792)))
                return Localization.StringResources.GetString2(26176);
            if (((geometryName == Localization.StringResources.GetString2(39568)) 
                        || (geometryName == Localization.StringResources.GetString2(39586))))
                return Localization.StringResources.GetString2(26258);
            // The Polyline enum member's own name is accepted here alongside two resource names,
            // so the enum's ToString form resolves too.
            if (((geometryName == global::CydeTia.Models.AdminViewModels.GeometryType.Polyline.ToString()) 
                        || ((geometryName == Localization.StringResources.GetString2(39614)) 
                        || (geometryName == Localization.StringResources.GetString2(39638)))))
                return Localization.StringResources.GetString2(26214);
            // Any name not matched above, including null, ends here, and the name is appended to
            // the message.
            throw new App.Errors.UnsupportedServerException((Localization.StringResources.GetString2(39672) + geometryName));
        }

        /// <summary>
        /// Two alternative names go to Polyline explicitly. Everything else goes to Enum.Parse,
        /// which is case-sensitive in this form, throws for null or for names that are not members,
        /// and also accepts numeric strings.
        /// </summary>
        internal static global::CydeTia.Models.AdminViewModels.GeometryType ParseGeometryType(string geometryName) {
            if (((geometryName == Localization.StringResources.GetString2(39614)) 
                        || (geometryName == Localization.StringResources.GetString2(39638))))
                return global::CydeTia.Models.AdminViewModels.GeometryType.Polyline;
            return ((global::CydeTia.Models.AdminViewModels.GeometryType)(global::System.Enum.Parse(typeof(global::CydeTia.Models.AdminViewModels.GeometryType), geometryName)));
        }

        /// <summary>
        /// A null value, or any enum value other than the four tested, falls through to
        /// NotImplementedException. MultiPolygon gets the same GeographyPolygon kind as Polygon.
        /// </summary>
        internal static global::Microsoft.OData.Edm.EdmPrimitiveTypeKind GetEdmPrimitiveKind(global::System.Nullable<global::CydeTia.Models.AdminViewModels.GeometryType> geometryType) {
            global::System.Nullable<global::CydeTia.Models.AdminViewModels.GeometryType> value = geometryType;
            if ((value.HasValue == true)) {
                global::CydeTia.Models.AdminViewModels.GeometryType type = value.GetValueOrDefault();
                if ((type == global::CydeTia.Models.AdminViewModels.GeometryType.Point))
                    return global::Microsoft.OData.Edm.EdmPrimitiveTypeKind.GeographyPoint;
                if ((type == global::CydeTia.Models.AdminViewModels.GeometryType.Polygon))
                    return global::Microsoft.OData.Edm.EdmPrimitiveTypeKind.GeographyPolygon;
                if ((type == global::CydeTia.Models.AdminViewModels.GeometryType.Polyline))
                    return global::Microsoft.OData.Edm.EdmPrimitiveTypeKind.GeographyLineString;
                if ((type == global::CydeTia.Models.AdminViewModels.GeometryType.MultiPolygon))
                    return global::Microsoft.OData.Edm.EdmPrimitiveTypeKind.GeographyPolygon;
            }
            // For a null input, Nullable.ToString() returns an empty string, so the formatted
            // message then carries no type name.
            throw new global::System.NotImplementedException(string.Format(Localization.StringResources.GetString2(39714), geometryType.ToString()));
        }

        /// <summary>
        /// Builds a new writer on each call from a type name, using a set of resource strings
        /// separate from those ResolveGeometryName compares against. Two different names both
        /// produce a PointAdapter, and any other name throws.
        /// </summary>
        public static global::GeometryWriter CreateConverter(string geometryName) {
            if ((geometryName == Localization.StringResources.GetString2(39754)))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolygonAdapter();
            if ((geometryName == Localization.StringResources.GetString2(39772)))
                return new global::CydeTia.Admin.Tools.Export.Implementations.MultiPolygonAdapter();
            if (((geometryName == Localization.StringResources.GetString2(39800)) 
                        || (geometryName == Localization.StringResources.GetString2(39814))))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PointAdapter();
            if ((geometryName == Localization.StringResources.GetString2(39838)))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolylineAdapter();
            if ((geometryName == Localization.StringResources.GetString2(39862)))
                return new global::MultiLineConverters.MultiLineStringConverter();
            throw new App.Errors.UnsupportedServerException((Localization.StringResources.GetString2(39896) + geometryName));
        }

        /// <summary>
        /// Chooses a writer from the runtime type of a model geometry, and the first matching test
        /// wins. There is no multi-line case here. A null geometry fails every test and then throws
        /// NullReferenceException while the message is being built.
        /// </summary>
        internal static global::GeometryWriter GetConverter(global::CydeTia.Models.GeometryBase geometry) {
            if ((geometry is global::CydeTia.Models.Point))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PointAdapter();
            if ((geometry is global::CydeTia.Models.Polygon))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolygonAdapter();
            if ((geometry is global::CydeTia.Models.MultiPolygon))
                return new global::CydeTia.Admin.Tools.Export.Implementations.MultiPolygonAdapter();
            if ((geometry is global::CydeTia.Models.Polyline))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolylineAdapter();
            throw new App.Errors.UnsupportedServerException((Localization.StringResources.GetString2(39936) + geometry.GetType().Name));
        }

        /// <summary>
        /// Does the same dispatch for NTS geometries, where MultiLineString has its own writer.
        /// Because NTS LinearRing derives from LineString, a ring also gets a PolylineAdapter.
        /// </summary>
        internal static global::GeometryWriter GetConverterForNtsGeometry(global::NetTopologySuite.Geometries.Geometry geometry) {
            if ((geometry is global::NetTopologySuite.Geometries.Point))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PointAdapter();
            if ((geometry is global::NetTopologySuite.Geometries.Polygon))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolygonAdapter();
            if ((geometry is global::NetTopologySuite.Geometries.MultiPolygon))
                return new global::CydeTia.Admin.Tools.Export.Implementations.MultiPolygonAdapter();
            if ((geometry is global::NetTopologySuite.Geometries.LineString))
                return new global::CydeTia.Admin.Tools.Export.Implementations.PolylineAdapter();
            if ((geometry is global::NetTopologySuite.Geometries.MultiLineString))
                return new global::MultiLineConverters.MultiLineStringConverter();
            throw new App.Errors.UnsupportedServerException((Localization.StringResources.GetString2(39936) + geometry.GetType().Name));
        }
    }
}


namespace PolylineConverters
{
    using global::System;
    using global::System.Linq;

    /// <summary>
    /// Holds the polyline logic reused by MultiLineStringConverter. The unqualified calls
    /// RoundCoordinate, UpdateBasedOffTransformedXY and BuildGeography are reached through the
    /// GeometryHelpers base.
    /// </summary>
    internal class PolylineConverter : global::GeometryHelpers {

        /// <summary>
        /// The cast throws InvalidCastException when the model is not a Polyline. Exactly one path
        /// becomes a bare LineString; zero or several paths become a MultiLineString, so an empty
        /// polyline gives an empty MultiLineString. Both results carry SRID 102100, the single
        /// line's SRID being set inside ToLineString.
        /// </summary>
        public global::NetTopologySuite.Geometries.Geometry ToNtsGeometry(global::CydeTia.Models.GeometryBase geometry) {
            global::CydeTia.Models.Polyline polyline = ((global::CydeTia.Models.Polyline)(geometry));
            global::System.Collections.Generic.List<global::NetTopologySuite.Geometries.LineString> lineStrings = new global::System.Collections.Generic.List<global::NetTopologySuite.Geometries.LineString>();
            foreach (global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> path in polyline.paths) {
                lineStrings.Add(ToLineString(path));
            }
            if ((lineStrings.Count == 1))
                return lineStrings[0];
            global::NetTopologySuite.Geometries.MultiLineString multiLineString = new global::NetTopologySuite.Geometries.MultiLineString(lineStrings.ToArray());
            multiLineString.SRID = 102100;
            return multiLineString;
        }

        /// <summary>
        /// Reprojects all features in one batch. Every feature's points are flattened into parallel
        /// x and y lists, transformed together, then written back into the same point lists. Every
        /// feature must hold a Polyline. Example: features with 3 and 2 points give arrays of
        /// length 5, and the second feature reads indices 3 and 4. The envelope is then updated
        /// from the transformed arrays.
        /// </summary>
        public void TransformFeatures(ref global::System.Collections.Generic.List<global::CydeTia.Models.FeatureVM> features, global::OSGeo.OSR.CoordinateTransformation transformation, bool toGeographic, ref global::CydeTia.Models.Envelope envelope) {
            int index = 0;

            global::System.Collections.Generic.List<double> xValues = new global::System.Collections.Generic.List<double>();

            global::System.Collections.Generic.List<double> yValues = new global::System.Collections.Generic.List<double>();

            foreach (global::CydeTia.Models.FeatureVM feature in features) {
                global::CydeTia.Models.Polyline polyline = ((global::CydeTia.Models.Polyline)(feature.GeometryBase));
                CollectCoordinates(ref xValues, ref yValues, polyline);
            }

            double[] xArray = xValues.ToArray();
            double[] yArray = yValues.ToArray();
            // The arrays are passed by ref, so the write-back below reads whatever arrays the
            // transform leaves in these variables.
            global::CoordinateTransformFactory.TransformCoordinates(ref xArray, ref yArray, transformation, toGeographic);
            // This loop must visit features, paths and points in exactly the order
            // CollectCoordinates used, with index carried from one feature to the next. Otherwise
            // a point would receive another point's coordinates.
            foreach (global::CydeTia.Models.FeatureVM feature in features) {
                global::CydeTia.Models.Polyline polyline = ((global::CydeTia.Models.Polyline)(feature.GeometryBase));
                ApplyCoordinates(xArray, yArray, ref polyline, ref index);
            }
            UpdateBasedOffTransformedXY(ref envelope, xArray, yArray);
        }

        /// <summary>
        /// Copies a LineString's vertices into [x, y] lists in order, and rounds each pair through
        /// RoundCoordinate with the given precision. Any Z value is dropped.
        /// </summary>
        internal global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> ToPathCoordinates(global::System.Nullable<int> precision, global::NetTopologySuite.Geometries.LineString lineString) {
            global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> path = new global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>();
            foreach (global::NetTopologySuite.Geometries.Coordinate coordinate in lineString.Coordinates) {
                double x = coordinate.X;
                double y = coordinate.Y;
                RoundCoordinate(precision, ref x, ref y);
                path.Add(new global::System.Collections.Generic.List<double>() {
                            x,
                            y});
            }
            return path;
        }

        /// <summary>
        /// Reads only the first two values of each point, as x then y, so every point needs at
        /// least two entries. The result is tagged SRID 102100 whatever the input. NTS rejects a
        /// coordinate array with exactly one point, so a one-point path throws here.
        /// </summary>
        internal static global::NetTopologySuite.Geometries.LineString ToLineString(global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> path) {
            global::System.Collections.Generic.List<global::NetTopologySuite.Geometries.Coordinate> coordinates = new global::System.Collections.Generic.List<global::NetTopologySuite.Geometries.Coordinate>();
            foreach (global::System.Collections.Generic.List<double> point in path) {
                coordinates.Add(new global::NetTopologySuite.Geometries.Coordinate(point[0], point[1]));
            }
            global::NetTopologySuite.Geometries.LineString lineString = new global::NetTopologySuite.Geometries.LineString(coordinates.ToArray());
            lineString.SRID = 102100;
            return lineString;
        }

        /// <summary>
        /// Converts each path to a KML LineString. Each point is projected with TransformPoint
        /// toward geographic coordinates, then y is stored as latitude and x as longitude.
        /// </summary>
        public global::SharpKml.Dom.Geometry ToKmlGeometry(global::CydeTia.Models.GeometryBase geometry, global::OSGeo.OSR.CoordinateTransformation transformation) {
            global::CydeTia.Models.Polyline polyline = (geometry as global::CydeTia.Models.Polyline);
            global::SharpKml.Dom.LineString lineString = new global::SharpKml.Dom.LineString() {
                    Coordinates = new global::SharpKml.Dom.CoordinateCollection()};
            global::SharpKml.Dom.MultipleGeometry multipleGeometry = new global::SharpKml.Dom.MultipleGeometry();
            foreach (global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> path in polyline.paths) {
                lineString = new global::SharpKml.Dom.LineString() {
                        Coordinates = new global::SharpKml.Dom.CoordinateCollection()};
                foreach (global::System.Collections.Generic.List<double> point in path) {
                    double x = point[0];
                    double y = point[1];
                    global::CoordinateTransformFactory.TransformPoint(ref x, ref y, transformation, true);
                    lineString.Coordinates.Add(new global::SharpKml.Base.Vector() {
                                Latitude = y,
                                Longitude = x});
                }
                // With more than one path, every line is added to the MultipleGeometry. With
                // exactly one path, only the last built LineString is returned. With no paths, the
                // empty LineString created before the loop is returned.
                if ((polyline.paths.Count > 1))
                    multipleGeometry.AddGeometry(lineString);
            }
            if ((polyline.paths.Count > 1))
                return multipleGeometry;
            return lineString;
        }

        /// <summary>
        /// Overwrites the polyline's points in place from the transformed arrays, starting at
        /// index. Afterwards index is one past the last point written, so the next feature
        /// continues from there.
        /// </summary>
        internal void ApplyCoordinates(double[] xValues, double[] yValues, ref global::CydeTia.Models.Polyline polyline, ref int index) {
            foreach (global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>> path in polyline.paths) {
                foreach (global::System.Collections.Generic.List<double> point in path) {
                    point[0] = xValues[index];
                    point[1] = yValues[index];
                    index = (index + 1);
                }
            }
        }

        /// <summary>
        /// Appends this polyline's points, path by path, to lists that TransformFeatures creates
        /// once per batch. The order must match ApplyCoordinates.
        /// </summary>
        internal void CollectCoordinates(ref global::System.Collections.Generic.List<double> xValues, ref global::System.Collections.Generic.List<double> yValues, global::CydeTia.Models.Polyline polyline) {
            foreach (global::System.Collections.Generic.List<double> point in polyline.paths.SelectMany(p => p).ToList()) {
                xValues.Add(point[0]);
                yValues.Add(point[1]);
            }
        }

        /// <summary>
        /// The cast throws if the symbol info is not a SimpleLineSymbolInfo. The pen handed back is
        /// whatever its EdgesPen property returns.
        /// </summary>
        internal static void GetEdgesPen(global::CydeTia.Models.SymbolInfo symbolInfo, out System.Drawing.Pen pen) {
            global::CydeTia.Models.SimpleLineSymbolInfo lineSymbolInfo = ((global::CydeTia.Models.SimpleLineSymbolInfo)(symbolInfo));
            pen = lineSymbolInfo.EdgesPen;
        }

        /// <summary>
        /// Projects each vertex to integer pixel coordinates at the given zoom through
        /// CoordinateProjection.ToPixel, then subtracts the offsets. For example, pixel (1300, 800)
        /// with offsets (1024, 768) becomes (276, 32). The lines are drawn anti-aliased.
        /// </summary>
        internal void DrawLineString(int zoom, int offsetX, int offsetY, global::NetTopologySuite.Geometries.LineString lineString, global::GraphicsImplementation.IGraphics graphics, System.Drawing.Pen pen) {
            global::NetTopologySuite.Geometries.LineString line = lineString;
            global::System.Collections.Generic.List<System.Drawing.Point> points = new global::System.Collections.Generic.List<System.Drawing.Point>();
            foreach (global::NetTopologySuite.Geometries.Coordinate coordinate in line.Coordinates) {
                int pixelX;
                int pixelY;
                global::CoordinateProjection.ToPixel(coordinate.X, coordinate.Y, zoom, out pixelX, out pixelY);
                int x = (pixelX - offsetX);
                int y = (pixelY - offsetY);
                points.Add(new System.Drawing.Point(x, y));
            }

            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.DrawLines(pen, points.ToArray());
        }

        /// <summary>
        /// Unlike DrawLineString, this takes no zoom or offsets. It gets each point from
        /// ToScreenPoint using the renderer, and the points stay as floats.
        /// </summary>
        internal void DrawProjectedLine(global::NetTopologySuite.Geometries.LineString lineString, global::MapRendering.MapRenderer renderer, global::GraphicsImplementation.IGraphics graphics, System.Drawing.Pen pen) {
            global::NetTopologySuite.Geometries.LineString line = lineString;
            global::System.Collections.Generic.List<System.Drawing.PointF> points = new global::System.Collections.Generic.List<System.Drawing.PointF>();
            foreach (global::NetTopologySuite.Geometries.Coordinate coordinate in line.Coordinates) {
                points.Add(global::GeometryHelpers.ToScreenPoint(coordinate.X, coordinate.Y, renderer));
            }

            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.DrawLines(pen, points.ToArray());
        }

        /// <summary>
        /// Transforms the paths toward geographic coordinates before building a LineString-typed
        /// geography. Because paths is passed by ref, the caller's variable reflects the
        /// transformed values afterwards.
        /// </summary>
        public global::Microsoft.Spatial.Geography ToGeography(global::OSGeo.OSR.CoordinateTransformation transformation, ref global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>> paths) {
            global::CoordinateTransformFactory.TransformPoints(ref paths, transformation, true);
            return BuildGeography(paths, global::Microsoft.Spatial.SpatialType.LineString);
        }
    }
}


namespace MultiLineConverters
{
    /// <summary>
    /// Serves MultiLineString geometries through GeometryWriter, reusing the path, drawing and
    /// geography helpers it inherits from PolylineConverter.
    /// </summary>
    internal class MultiLineStringConverter : global::PolylineConverters.PolylineConverter, global::GeometryWriter {

        /// <summary>
        /// Reads the member lines into paths, rounded by precision, and reprojects them only when a
        /// transformation is given. It then wraps the same paths either in a JSON multi-line model
        /// or in a Polyline model. The input must be a MultiLineString, or the cast in GetPaths
        /// throws.
        /// </summary>
        public global::CydeTia.Models.ReturnGeometry FromGeometry(global::NetTopologySuite.Geometries.Geometry geometry, global::OSGeo.OSR.CoordinateTransformation transformation, bool toGeographic, global::System.Nullable<int> precision = default, bool asJson = false) {
            global::CydeTia.Models.ReturnGeometry result;
            global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>> paths = GetPaths(geometry, precision);
            if ((transformation != null)) {
                global::CoordinateTransformFactory.TransformPoints(ref paths, transformation, toGeographic);
            }

            if ((asJson == true)) {
                result = new global::CydeTia.Models.JsonMultiLineString(paths);
            }
            else {
                result = new global::CydeTia.Models.Polyline() {
                        paths = paths};
            }

            return result;
        }

        /// <summary>
        /// Produces one path per member LineString, in the order NTS stores the members.
        /// </summary>
        private global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>> GetPaths(global::NetTopologySuite.Geometries.Geometry geometry, global::System.Nullable<int> precision) {
            global::NetTopologySuite.Geometries.MultiLineString multiLineString = ((global::NetTopologySuite.Geometries.MultiLineString)(geometry));
            global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>> paths = new global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>>();
            foreach (global::NetTopologySuite.Geometries.LineString lineString in multiLineString.Geometries) {
                paths.Add(ToPathCoordinates(precision, lineString));
            }
            return paths;
        }

        /// <summary>
        /// Returns null instead of throwing when the geometry fails the validity check or exports
        /// no JSON.
        /// </summary>
        public global::CydeTia.Models.GeometryBase FromOgrGeometry(global::OSGeo.OGR.Geometry geometry) {
            if (global::GeometryHelpers.ToDbGeometry(geometry).IsValid == false) {
                return null;
            }

            string json = geometry.ExportToJson(null);
            if (string.IsNullOrEmpty(json)) {
                return null;
            }

            global::CydeTia.Models.Polyline polyline = new global::CydeTia.Models.Polyline();
            // The exported JSON is deserialized into GDALMultiLine, and its coordinates become the
            // polyline's paths as they are, with no reprojection or rounding.
            global::CydeTia.Models.AdminViewModels.GDALMultiLine multiLine = Newtonsoft.Json.JsonConvert.DeserializeObject<global::CydeTia.Models.AdminViewModels.GDALMultiLine>(json);
            polyline.paths = multiLine.coordinates;
            return polyline;
        }

        /// <summary>
        /// Draws every member line in pixel space at the given zoom, using the symbol's edge pen.
        /// Each member is cast to LineString.
        /// </summary>
        public void Draw(global::CydeTia.Models.SymbolInfo symbolInfo, int zoom, int offsetX, int offsetY, global::NetTopologySuite.Geometries.Geometry geometry, ref global::GraphicsImplementation.IGraphics graphics) {
            System.Drawing.Pen pen;
            global::PolylineConverters.PolylineConverter.GetEdgesPen(symbolInfo, out pen);
            foreach (global::NetTopologySuite.Geometries.Geometry part in ((global::NetTopologySuite.Geometries.MultiLineString)(geometry)).Geometries) {
                DrawLineString(zoom, offsetX, offsetY, ((global::NetTopologySuite.Geometries.LineString)(part)), graphics, pen);
            }
        }

        /// <summary>
        /// Draws outlines only, because a multi-line has no area to fill. It places points in
        /// renderer screen coordinates through DrawProjectedLine.
        /// </summary>
        public void DrawFill(global::CydeTia.Models.SymbolInfo symbolInfo, global::NetTopologySuite.Geometries.Geometry geometry, global::MapRendering.MapRenderer renderer, ref global::GraphicsImplementation.IGraphics graphics) {
            System.Drawing.Pen pen;
            global::PolylineConverters.PolylineConverter.GetEdgesPen(symbolInfo, out pen);
            foreach (global::NetTopologySuite.Geometries.Geometry part in ((global::NetTopologySuite.Geometries.MultiLineString)(geometry)).Geometries) {
                DrawProjectedLine(((global::NetTopologySuite.Geometries.LineString)(part)), renderer, graphics, pen);
            }
        }

        /// <summary>
        /// Takes every member line without rounding, since precision is null. ToGeography then
        /// reprojects the paths to geographic coordinates before building the geography.
        /// </summary>
        public global::Microsoft.Spatial.Geography ToSpatialGeography(global::NetTopologySuite.Geometries.Geometry geometry, global::OSGeo.OSR.CoordinateTransformation transformation) {
            global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>> paths = GetPaths(geometry, null);
            return ToGeography(transformation, ref paths);
        }
    }
}
