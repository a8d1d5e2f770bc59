/*
 * Packages a SharpKml Document into KMZ bytes and turns the app's symbol descriptions into KML
 * styles. ExportKmz serializes the document inside a Kml root to UTF-8 XML and reloads it as a
 * KmlFile. It then wraps that file in a KmzFile, adds each supplied file under its key and saves
 * the archive to a byte array. CreateStyle maps fill, line and marker symbols to Style objects.
 * Marker icons point to relative paths under files/tocicons/, so the matching images must be
 * passed in the files dictionary for the KMZ to show them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SharpKml.Dom;
using System.Drawing;
using SharpKml.Engine;
using SharpKml.Base;
using CydeTia.Models;
using System.IO.Compression;

namespace KmlExport2
{
    internal static class KmlExporter
    {
        public static byte[] ExportKmz(Document d, Dictionary<String, byte[]> files)
        {
            // KmzFile.Create needs a KmlFile, so the document is serialized to XML and loaded
            // back.
            KmzFile myKMZ = KmzFile.Create(KmlFile.Load(CreateMemoryStream(d)));

            foreach (var item in files)
            {
                // Each key becomes the entry path inside the archive, for example
                // files/tocicons/well.png to back an icon style built below.
                myKMZ.AddFile(item.Key, item.Value);
            }

            using (var ms = new MemoryStream())
            {
                myKMZ.Save(ms);
                // ToArray copies the written bytes, so the result stays valid after the stream is
                // disposed.
                return ms.ToArray();
            }

        }

        private static Stream CreateMemoryStream(SharpKml.Dom.Document doc)
        {
            var serializer = new SharpKml.Base.Serializer();
            SharpKml.Dom.Kml kml = new SharpKml.Dom.Kml();
            // A KML file has a single kml root, and the document becomes its feature.
            kml.Feature = doc;
            serializer.Serialize(kml);

            // serializer.Xml holds the text produced by Serialize, so that call must come first.
            return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(serializer.Xml));
        }

        public static SharpKml.Dom.Style CreateStyle(SymbolInfo curSymb)
        {
            if (curSymb is SimpleFillSymbolInfo)
            {
                SimpleFillSymbolInfo symb = curSymb as SimpleFillSymbolInfo;
                // Color32 takes its channels as alpha, blue, green, red, matching KML's aabbggrr
                // order. For example, opaque red (A=255, R=255, G=0, B=0) is written as ff0000ff.
                return new SharpKml.Dom.Style
                {
                    Line = new SharpKml.Dom.LineStyle
                    {
                        Color = new Color32(symb.EdgesPen.Color.A, symb.EdgesPen.Color.B, symb.EdgesPen.Color.G, symb.EdgesPen.Color.R)
                    },
                    Polygon = new PolygonStyle
                    {
                        Fill = true,
                        Outline = true,
                        ColorMode = ColorMode.Normal,
                        Color = new Color32(symb.BrushPen.Color.A, symb.BrushPen.Color.B, symb.BrushPen.Color.G, symb.BrushPen.Color.R)
                    }
                };
            }
            else if (curSymb is SimpleLineSymbolInfo)
            {
                SimpleLineSymbolInfo symb = curSymb as SimpleLineSymbolInfo;
                return new SharpKml.Dom.Style
                {
                    Line = new SharpKml.Dom.LineStyle
                    {
                        Color = new Color32(symb.EdgesPen.Color.A, symb.EdgesPen.Color.B, symb.EdgesPen.Color.G, symb.EdgesPen.Color.R)
                    }
                };
            }
            else if (curSymb is PirtureMarkerSymbolInfo)
            {
                // The icon link is relative and built from the legend name. A legend named
                // "well.png" gives files/tocicons/well.png, resolved inside the KMZ.
                PirtureMarkerSymbolInfo symb = curSymb as PirtureMarkerSymbolInfo;
                return new SharpKml.Dom.Style
                {
                    Icon = new IconStyle { Icon = new IconStyle.IconLink(new Uri(String.Format("files/tocicons/{0}", symb.LegendName), UriKind.Relative)) }
                };
            }
            else if (curSymb is SimpleMarkerSymbolInfo)
            {
                SimpleMarkerSymbolInfo symb = curSymb as SimpleMarkerSymbolInfo;
                return new SharpKml.Dom.Style
                {
                    Icon = new IconStyle { Icon = new IconStyle.IconLink(new Uri(String.Format("files/tocicons/{0}", symb.LegendName), UriKind.Relative)) }
                };
            }

            // Any other symbol type yields null, so callers must handle a missing style.
            return null;
        }

    }
}
