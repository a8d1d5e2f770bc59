// Stand-in for NetTopologySuite.IO.ShapeFile (not served): ShapefileDataWriter and its dBase header, writing the
// .shp/.shx/.dbf through NetTopologySuite.IO.Esri.Shapefile (served).
using System;
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace NetTopologySuite.IO
{
    // The .dbf columns of a shapefile (attribute name and value type, in order) and its number of records.
    public class DbaseFileHeader
    {
        public List<KeyValuePair<string, Type>> Fields { get; } = new List<KeyValuePair<string, Type>>();

        public int NumRecords { get; set; }
    }

    // Writes features to a shapefile: the geometries to the .shp/.shx, the attributes to the .dbf with the header's columns.
    public class ShapefileDataWriter
    {
        private readonly string _shpPath;

        public ShapefileDataWriter(string fileName, GeometryFactory geometryFactory)
        {
            _shpPath = fileName;
        }

        public DbaseFileHeader Header { get; set; }

        // The header for features shaped like this one: a column per attribute, typed by the attribute's value.
        public static DbaseFileHeader GetHeader(IFeature feature, int count)
        {
            var header = new DbaseFileHeader { NumRecords = count };
            foreach (var name in feature.Attributes.GetNames())
            {
                var value = feature.Attributes[name];
                header.Fields.Add(new KeyValuePair<string, Type>(name, value == null ? typeof(string) : value.GetType()));
            }
            return header;
        }

        public void Write(IEnumerable<IFeature> features)
        {
            var list = features.ToList();
            var options = new ShapefileWriterOptions(Shapefile.GetShapeType(list[0].Geometry));
            foreach (var field in Header.Fields)
            {
                options.AddField(field.Key, field.Value);
            }
            using (var writer = Shapefile.OpenWrite(_shpPath, options))
            {
                writer.Write(list);
            }
        }
    }
}
