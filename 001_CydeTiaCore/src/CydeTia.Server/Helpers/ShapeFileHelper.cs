/*
 * Turns query result rows into a zipped ESRI shapefile and returns the archive's bytes.
 * CreateShapeFile builds one NetTopologySuite feature per row, reprojects its geometry to
 * EPSG:4326 and copies the other columns as attributes through attribTOcolumn. That method
 * shortens names to ten characters and relies on Recursive_Col_Append to number any name that
 * collides. The features and a .prj file are written to a scratch folder, that folder is zipped
 * into a second folder, and both folders are deleted before the bytes are returned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Web;
using NetTopologySuite.Features;
using System.IO.Compression;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite;
using CydeTia.Configs;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using IGeometryFactory = NetTopologySuite.Geometries.GeometryFactory;
using NetTopologySuite.Operation.Distance;
using CydeTia.Helpers;
using System.Dynamic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GeometryCore.Mapping;

namespace CydeTia.Core.Helpers
{
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class ShapeFileHelper
    {
        /// <summary>
        /// Validates the license through LicenseManager before any member of the class is first
        /// used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ShapeFileHelper()
        {
            LicenseManager.Validate(typeof(ShapeFileHelper));
        }

        /// <summary>
        /// Each item in results must be a Hashtable keyed by column name, with the geometry stored
        /// under layer.GeoField. There must be at least one row, because the first feature supplies
        /// the shapefile header. The return value is a byte array typed as Object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object CreateShapeFile(LayerConfig layer, List<object> results)
        {
            IGeometryFactory geometry_factory = NtsGeometryServices.Instance.CreateGeometryFactory();

            IList<IFeature> features = new List<IFeature>();

            // One transformation is built here and reused for every row.
            OSGeo.OSR.CoordinateTransformation trafo_prj_to_wgs84 = SpatialReferenceHelper.BuildTrans("EPSG:5616", "EPSG:4326");

            foreach (Hashtable result in results)
            {

                Feature feature = new Feature();
                feature.Attributes = new AttributesTable();

                NetTopologySuite.Geometries.Geometry point = (NetTopologySuite.Geometries.Geometry)result[layer.GeoField];

                feature.Geometry = point;


                // The handler is chosen from the geometry's runtime type, so each row may hold a
                // different kind of geometry.
                GeometryModel.GeometryTransformer op_transform = GeometryTypeMapper.GetHandlerForGeometry(feature.Geometry);
                feature.Geometry = (IGeometry)op_transform.ReprojectGeometry((NetTopologySuite.Geometries.Geometry)(object)feature.Geometry, 4326, trafo_prj_to_wgs84, true);

                foreach (var attribute in result.Keys)
                {

                    // The geometry column is skipped because it is already stored as the feature's
                    // Geometry rather than as a dBase attribute.
                    if ((string)attribute != layer.GeoField)
                    {
                        attribTOcolumn(result, feature, (string)attribute);

                    }
                }




                features.Add(feature);

            }

            String savePath = HttpRuntime.AppDomainAppPath;
            // Two separate folders keep the zip archive out of the directory being zipped.
            String newpath = savePath + "\\UserUploads\\" + Guid.NewGuid().ToString("N");
            String newpath2 = savePath + "\\UserUploads\\" + Guid.NewGuid().ToString("N");

            IFeature test_attribs = features[0];

            Directory.CreateDirectory(newpath);
            Directory.CreateDirectory(newpath2);

            String path = Path.Combine(newpath, layer.Name + ".shp");

            String prj = Path.Combine(newpath, layer.Name + ".prj");

            String zip_path = Path.Combine(newpath2, layer.Name + ".zip");

            // Only the first feature's null values are replaced with empty strings, so the header
            // derived from its values has a usable value for every column.
            string[] attribute_names = test_attribs.Attributes.GetNames();
            foreach (string att in attribute_names)
            {
                if (test_attribs.Attributes[att] == null)
                {
                    test_attribs.Attributes[att] = "";
                }
            }

            ShapefileDataWriter data_writter = new ShapefileDataWriter(path, GeometryFactory.Default);
            // The header's columns come from the first feature, and its record count is the total
            // feature count.
            data_writter.Header = ShapefileDataWriter.GetHeader(test_attribs, features.Count);
            data_writter.Write(features);

            using (StreamWriter outputFile = new StreamWriter(prj))
            {
                // Fixed WKT for geographic WGS 1984 coordinates in degrees, matching the
                // reprojection to 4326 above.
                outputFile.Write("GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]");
            }

            ZipFile.CreateFromDirectory(newpath, zip_path);

            // The bytes are read into memory before the folders are deleted, so the return value
            // outlives the files.
            byte[] fileBytes = System.IO.File.ReadAllBytes(zip_path);

            DirectoryHelper _directoryHelper = new DirectoryHelper();
            _directoryHelper.DeleteDirectory(newpath);
            _directoryHelper.DeleteDirectory(newpath2);

            return fileBytes;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void attribTOcolumn(Hashtable result, Feature feature, string attribute)
        {
            // Ten characters is the dBase field name limit, so longer names are cut; for example,
            // "population_total" becomes "population".
            string column = attribute;
            if (attribute.Length > 10) { column = attribute.Substring(0, 10); }

            Recursive_Col_Append(result, feature, attribute, column, 1);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Recursive_Col_Append(Hashtable result, Feature feature, string attribute, string column, int place)
        {

            // The plain name is used only on the first try, and later tries replace the tail with
            // a counter. If "population" is taken, place 1 gives "populatio1" and place 2 gives
            // "populatio2"; at place 10 two digits are needed, giving "populati10".
            if (place == 1 && !feature.Attributes.Exists(column))
            {
                feature.Attributes.Add(column, result[attribute]);
            }
            else
            {
                int place_digits = place.ToString().Length;
                string col = column.Substring(0, 10 - place_digits) + place.ToString();
                if (!feature.Attributes.Exists(col))
                {

                    feature.Attributes.Add(col, result[attribute]);
                }
                else
                {
                    Recursive_Col_Append(result, feature, attribute, column, place + 1);
                }
            }
        }
    }
}
