using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using OSGeo.OGR;
using OSGeo.OSR;
using Xunit;

namespace CydeTia.Tests
{
    // The OSGeo GDAL/OGR/OSR stand-in (stubs/OSGeo.*.cs, over libgdal) and the coordinate helpers built on it
    // (CoordinateTransformFactory, CoordinateTransformer, CoordinateProjection), called directly.
    public class OsgeoTests
    {
        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ogr");
        private static readonly Assembly Program = Assembly.Load("CydeTia");

        [Fact]
        public void OgrReadsShapefileLayersFieldsFeaturesAndGeometries()
        {
            OSGeo.GDAL.Gdal.SetConfigOption("GDAL_DATA", "/usr/share/gdal");
            Ogr.RegisterAll();
            DataSource ds = Ogr.Open(Path.Combine(DataDir, "points.shp"), 0);
            Assert.NotNull(ds);
            Assert.NotNull(ds.GetDriver());
            Assert.Equal(1, ds.GetLayerCount());
            Layer layer = ds.GetLayerByIndex(0);
            Assert.Equal(2, layer.GetFeatureCount(1));

            string wkt;
            layer.GetSpatialRef().ExportToWkt(out wkt);
            Assert.StartsWith("GEOGCS[", wkt);

            FeatureDefn defn = layer.GetLayerDefn();
            var fields = new List<string>();
            for (int i = 0; i < defn.GetFieldCount(); i++)
                fields.Add(defn.GetFieldDefn(i).GetNameRef() + ":" + defn.GetFieldDefn(i).GetFieldType());
            Assert.Equal(new[] { "id:OFTInteger", "name:OFTString", "val:OFTReal", "big:OFTInteger64", "day:OFTDate" }, fields);
            Assert.Equal(1, defn.GetFieldDefn(0).IsNullable());

            Feature first = layer.GetNextFeature();
            Assert.Equal(0, first.GetFID());
            Assert.Equal(5, first.GetFieldCount());
            Assert.Equal(1, first.GetFieldAsInteger(0));
            Assert.Equal("Zürich", first.GetFieldAsString(1));
            Assert.Equal(1.5, first.GetFieldAsDouble(2));
            Assert.Equal(12345678901L, first.GetFieldAsInteger64(3));
            int y, m, d, h, min, tz;
            float sec;
            first.GetFieldAsDateTime(4, out y, out m, out d, out h, out min, out sec, out tz);
            Assert.Equal(new[] { 2020, 5, 6 }, new[] { y, m, d });
            Geometry point = first.GetGeometryRef();
            Assert.Equal("POINT", point.GetGeometryName());
            Assert.Equal(1, point.GetPointCount());
            Assert.Equal(8.54, point.GetX(0));
            Assert.Equal(47.37, point.GetY(0));
            string pointWkt;
            point.ExportToWkt(out pointWkt);
            Assert.Equal("POINT (8.54 47.37)", pointWkt);
            Assert.Contains("\"coordinates\": [ 8.54, 47.37 ]", point.ExportToJson(null));
            first.Dispose();

            Feature second = layer.GetNextFeature();
            Assert.True(second.IsFieldSet(1));
            Assert.False(second.IsFieldSet(2));   // empty number: no value
            Assert.False(second.IsFieldSet(4));   // empty date: no value
            second.Dispose();
            Assert.Null(layer.GetNextFeature());
            ds.Dispose();

            Assert.Null(Ogr.Open(Path.Combine(DataDir, "missing.shp"), 0));
        }

        [Fact]
        public void OgrGeometryFromWktHasParts()
        {
            Geometry multi = Geometry.CreateFromWkt("MULTIPOLYGON (((0 0,1 0,1 1,0 0)),((5 5,6 5,6 6,5 5)))");
            Assert.Equal("MULTIPOLYGON", multi.GetGeometryName());
            Assert.Equal(2, multi.GetGeometryCount());
            Assert.Equal("POLYGON", multi.GetGeometryRef(1).GetGeometryName());
            Assert.Throws<ApplicationException>(() => Geometry.CreateFromWkt("POINT (1"));
        }

        [Fact]
        public void OsrTransformsLongitudeLatitudeToWebMercator()
        {
            foreach (var pair in new[] { new[] { "EPSG:4326", "EPSG:3857" }, new[] { "4326", "102100" }, new[] { "WGS84", "EPSG:3857" } })
            {
                var transformation = new CoordinateTransformation(new SpatialReference(pair[0]), new SpatialReference(pair[1]));
                double[] point = { 10, 10 };
                transformation.TransformPoint(point);
                Assert.Equal(1113194.908, point[0], 3);
                Assert.Equal(1118889.975, point[1], 3);
                double[] xs = { 0, 10 }, ys = { 0, 10 };
                transformation.TransformPoints(2, xs, ys, null);
                Assert.Equal(1118889.975, ys[1], 3);
            }
            Assert.Equal(1, new SpatialReference("EPSG:4326").IsGeographic());
            Assert.Throws<ApplicationException>(() => new SpatialReference("no such reference"));
        }

        [Fact]
        public void TransformFactoryGoesBetweenWebMercatorAndWgs84AndHoldsLatitudes()
        {
            // 6338 and 7210 are the WKT of 102100 (Web Mercator) and 4326 as the .prj files of a shapefile have them.
            string mercator = Localization.StringResources.GetString2(6338);
            string wgs84 = Localization.StringResources.GetString2(7210);
            Assert.Equal(File.ReadAllText(Path.Combine(DataDir, "mercator.prj")), mercator);
            Assert.Equal(File.ReadAllText(Path.Combine(DataDir, "points.prj")), wgs84);

            object toWgs84 = Call("CoordinateTransformFactory", "CreateTransform", mercator, wgs84);
            object[] args = { 1113194.908, 1118889.975, toWgs84, true };
            Call("CoordinateTransformFactory", "TransformPoint", args);
            Assert.Equal(10, (double)args[0], 6);
            Assert.Equal(10, (double)args[1], 6);

            object toMercator = Call("CoordinateTransformFactory", "CreateTransform", wgs84, mercator);
            args = new object[] { 0.0, 89.0, toMercator, false };
            Call("CoordinateTransformFactory", "ProjectPoint", args);
            Assert.Equal(20037508.34, (double)args[1], 1);   // 85.05112878 degrees, the top of Web Mercator

            var paths = new List<List<List<double>>> { new List<List<double>> { new List<double> { 10, 10 } } };
            args = new object[] { paths, toMercator, false };
            Call("CoordinateTransformFactory", "TransformPoly", args);
            Assert.Equal(1118889.975, ((List<List<List<double>>>)args[0])[0][0][1], 3);
        }

        [Fact]
        public void WmsTransformerTakesTheDirectionFromItsFlag()
        {
            object fromMercator = Call("CoordinateTransformer", "CreateTransformation", "102100", "4326");
            object[] args = { 10.0, 10.0, fromMercator, false };   // degrees to metres (the inverse way)
            Call("CoordinateTransformer", "TransformPoint", args);
            Assert.Equal(1113194.908, (double)args[0], 3);

            object toMercator = Call("CoordinateTransformer", "CreateTransformation", "4326", "102100");
            args = new object[] { 1113194.908, 1118889.975, toMercator, true };   // metres to degrees
            Call("CoordinateTransformer", "TransformPoint", args);
            Assert.Equal(10, (double)args[1], 6);
        }

        [Fact]
        public void TileArithmeticGivesTheTileExtentAndPixels()
        {
            // Level 9, column 35, row 227 (the KML tile export's sample tile) lies over Hawaii.
            object[] args = { 35, 227, 9, 0, 0, 0 };
            var envelope = (NetTopologySuite.Geometries.Envelope)Call("CoordinateProjection", "GetTileEnvelope", args);
            Assert.Equal(35 * 256, (int)args[3]);
            Assert.Equal(227 * 256, (int)args[4]);
            Assert.Equal(-17298005.249, envelope.MinX, 3);
            Assert.Equal(2269873.992, envelope.MaxY, 3);

            args = new object[] { envelope.MinX, envelope.MaxY, 9, 0, 0 };
            Call("CoordinateProjection", "ToPixel", args);
            Assert.Equal(35 * 256, (int)args[3]);
            Assert.Equal(227 * 256, (int)args[4]);

            int pixelX, pixelY;
            Microsoft.MapPoint.TileSystem.MetersToPixels(envelope.MinX, envelope.MaxY, 9, out pixelX, out pixelY);
            Assert.Equal(new[] { 35 * 256, 227 * 256 }, new[] { pixelX, pixelY });

            var world = new CydeTia.Models.Envelope { xmin = -20037508, ymin = -20037508, xmax = 20037508, ymax = 20037508 };
            var range = (Tuple<Tuple<int, int>, Tuple<int, int>>)Call("CoordinateProjection", "GetTileInfoByLevel", world, 2);
            Assert.Equal(Tuple.Create(Tuple.Create(0, 3), Tuple.Create(0, 3)), range);
        }

        private static object Call(string type, string method, params object[] args)
        {
            foreach (MethodInfo candidate in Program.GetType(type, true).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (candidate.Name != method || candidate.GetParameters().Length != args.Length)
                    continue;
                var parameters = candidate.GetParameters();
                bool fits = true;
                for (int i = 0; i < args.Length && fits; i++)
                    fits = args[i] == null || parameters[i].ParameterType.GetElementType() == args[i].GetType()
                        || parameters[i].ParameterType.IsInstanceOfType(args[i]);
                if (fits)
                    return candidate.Invoke(null, args);
            }
            throw new MissingMethodException(type, method);
        }
    }
}
