/*
 * Packs a KML document and attached files into a KMZ byte array, and maps symbol info to KML
 * styles. Picture and simple marker styles point at relative "LegendName.png" icons, which resolve
 * inside the KMZ when ConvertToKmz is given those images under the same names.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using CydeTia.Models;
using SharpKml.Base;
using SharpKml.Dom;
using SharpKml.Engine;
using CydeTia.Configs;
using System;

namespace CydeTia.Helpers
{
    internal static class KmlHelper
    {
        public static byte[] ConvertToKmz(Document kml, Dictionary<string, byte[]> files)
        {
            // The document is serialized to XML and loaded back as a KmlFile, the form
            // KmzFile.Create takes.
            var kmz = KmzFile.Create(KmlFile.Load(_getKmlStream(kml)));
            foreach (var item in files)
            {
                // Each key becomes the file's path inside the archive.
                kmz.AddFile(item.Key, item.Value);
            }
            using (var ms = new MemoryStream())
            {
                kmz.Save(ms);
                return ms.ToArray();
            }
        }

        private static MemoryStream _getKmlStream(Document doc)
        {
            var serializer = new Serializer();
            var kml = new Kml();
            kml.Feature = doc;
            serializer.Serialize(kml);
            // Wraps the document in a Kml root before serializing, and returns the UTF-8 XML as a
            // new stream positioned at the start.
            return new MemoryStream(Encoding.UTF8.GetBytes(serializer.Xml));
        }

        public static Style GetStyle(SymbolInfo symbolInfo)
        {
            SimpleFillSymbolInfo info = null;
            if (symbolInfo is SimpleFillSymbolInfo)
            {
                info = symbolInfo as SimpleFillSymbolInfo;
                Style st = new Style();
                // Color32 takes alpha, blue, green and red in KML's aabbggrr order, so the
                // channels are passed in that order.
                st.Line = new LineStyle { Color = new Color32(info.EdgesPen.Color.A, info.EdgesPen.Color.B, info.EdgesPen.Color.G, info.EdgesPen.Color.R) };
                st.Polygon = new PolygonStyle { Fill = true, Outline = true, ColorMode = ColorMode.Normal, Color = new Color32(info.BrushPen.Color.A, info.BrushPen.Color.B, info.BrushPen.Color.G, info.BrushPen.Color.R) };
                return st;
            }
            else if (symbolInfo is SimpleLineSymbolInfo)
            {
                var info1 = symbolInfo as SimpleLineSymbolInfo;
                Style st = new Style();
                st.Line = new LineStyle { Color = new Color32(info1.EdgesPen.Color.A, info1.EdgesPen.Color.B, info1.EdgesPen.Color.G, info1.EdgesPen.Color.R) };
                return st;
            }
            else if (symbolInfo is PirtureMarkerSymbolInfo)
            {
                var info1 = symbolInfo as PirtureMarkerSymbolInfo;
                var iconstyle = new IconStyle();
                iconstyle.Icon = new IconStyle.IconLink(new Uri($"{info1.LegendName}.png", UriKind.Relative));
                return new Style { Icon = iconstyle };
            }
            else if (symbolInfo is SimpleMarkerSymbolInfo)
            {
                var info1 = symbolInfo as SimpleMarkerSymbolInfo;
                var iconstyle = new IconStyle();
                iconstyle.Icon = new IconStyle.IconLink(new Uri($"{info1.LegendName}.png", UriKind.Relative));
                return new Style { Icon = iconstyle };
            }
            // Any other symbol type yields no style.
            return null;
        }
    }
}
