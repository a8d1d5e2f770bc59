/*
 * Maps feature attribute values to drawing symbols and turns those symbols into legend entries and
 * GeoJSON styles. A RenderInfo subclass picks the SymbolInfo for a value: one symbol for every
 * feature, an exact match on string form, or a lookup over ascending range upper bounds. Any value
 * that matches nothing falls back to DefaultSymbolInfo. Every legend starts with the default
 * symbol labelled "Features", so DefaultSymbolInfo must be set before GetLegend is called.
 */
using CydeTia.Core.Models.RenderInfoModels;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CydeTia.Models
{
    public abstract class RenderInfo
    {
        public string ColumnName { get; set; }

        public SymbolInfo DefaultSymbolInfo { get; set; }

        public abstract SymbolInfo GetSymbolInfo(object itemValue);

        public abstract string GetRenderFieldName();

        public abstract List<LegendItem> GetLegend();
    }

    public class SimpleRenderInfo : RenderInfo
    {
        public override List<LegendItem> GetLegend()
        {
            return new List<LegendItem> { DefaultSymbolInfo.GetLegendItem("Features") };
        }

        public override string GetRenderFieldName()
        {
            // Returns null because a single symbol covers every feature, so no column is read to
            // choose one.
            return null;
        }

        public override SymbolInfo GetSymbolInfo(object itemValue)
        {
            return DefaultSymbolInfo;
        }
    }

    public class UniqueRenderInfo : RenderInfo
    {
        public List<UniqueSymbol> UniqueSymbols { get; set; }

        public override List<LegendItem> GetLegend()
        {
            var legendItems = new List<LegendItem> { DefaultSymbolInfo.GetLegendItem("Features") };

            foreach (var us in UniqueSymbols)
            {
                // The label is the value's string form, so a null Value in the list throws here.
                legendItems.Add(us.SymbolInfo.GetLegendItem(us.Value.ToString()));
            }

            return legendItems;
        }

        public override string GetRenderFieldName()
        {
            return ColumnName;
        }

        public override SymbolInfo GetSymbolInfo(object itemValue)
        {
            foreach (var us in UniqueSymbols)
            {
                // Values are compared by their string form, so the number 5 matches the string
                // "5". A null item is compared as null and falls through to the default unless
                // some entry's string form is also null.
                if (us.Value.ToString() == (itemValue == null ? null : itemValue.ToString()))
                    return us.SymbolInfo;
            }

            return DefaultSymbolInfo;
        }
    }

    public class ClassBreakRenderInfo : RenderInfo
    {
        public float MinValue { get; set; }

        public List<ClassBreakSymbol> ClassBreakSymbols { get; set; }

        public override List<LegendItem> GetLegend()
        {
            var legendItems = new List<LegendItem> { DefaultSymbolInfo.GetLegendItem("Features") };

            // Each legend range runs from the previous break to the current one. With MinValue 0
            // and MaxValues 10 and 20, the labels are "0 - 10" and "10 - 20".
            string lastBreak = string.Format("{0}", MinValue);

            foreach (var cbv in ClassBreakSymbols)
            {
                string currentBreak = string.Format("{0}", cbv.MaxValue);

                legendItems.Add(cbv.SymbolInfo.GetLegendItem(lastBreak + " - " + currentBreak));

                lastBreak = currentBreak;
            }

            return legendItems;
        }

        public override string GetRenderFieldName()
        {
            return ColumnName;
        }

        public override SymbolInfo GetSymbolInfo(object itemValue)
        {
            float min = MinValue;

            // Convert.ToSingle turns null into 0 and throws on a string that is not a number.
            var value = Convert.ToSingle(itemValue);
         
            foreach (var cbv in ClassBreakSymbols)
            {
                // Both bounds are inclusive, so a value on a shared break goes to the lower class.
                // With MinValue 0 and MaxValues 10 and 20, the value 10 gets the first symbol, 15
                // gets the second, and 25 or -1 gets the default. The breaks must be in ascending
                // order for this to work.
                if (value >= min && value <= cbv.MaxValue)
                    return cbv.SymbolInfo;

                min = cbv.MaxValue;
            }

            return DefaultSymbolInfo;
        }
    }

    public class UniqueSymbol
    {
        public object Value { get; set; }

        public SymbolInfo SymbolInfo { get; set; }
    }

    public class ClassBreakSymbol
    {
        public float MaxValue { get; set; }

        public SymbolInfo SymbolInfo { get; set; }
    }

    public abstract class SymbolInfo
    {
        public string LegendName { get; set; }

        public abstract LegendItem GetLegendItem(string label);

        public abstract GeoJsonStyle GetGeoJsonStyle();

        /// <summary>
        /// Only red, green and blue are kept, each in the range 0–255; alpha is dropped.
        /// </summary>
        internal List<int> GetColorComponents(Color color)
        {
            return new List<int> { color.R, color.G, color.B };
        }
    }

    public class PirtureMarkerSymbolInfo : SymbolInfo, IPointSymbol
    {
        public Image Image { get; set; }

        public override GeoJsonStyle GetGeoJsonStyle()
        {
            return new GeoJsonStyle();
        }

        public Image GetImage()
        {
            return Image;
        }

        public override LegendItem GetLegendItem(string label)
        {
            // Height and width are read from Image, so a null Image throws.
            return new LegendItem
            {
                label = label,
                imageData = ImageEncoding.ImageEncoder.ToBase64Png(Image),
                contentType = "image/png",
                height = Image.Height,
                width = Image.Width
            };
        }
    }

    public class SimpleFillSymbolInfo : SymbolInfo
    {
        public SolidBrush BrushPen { get; set; }
        public Pen EdgesPen { get; set; }

        public override GeoJsonStyle GetGeoJsonStyle()
        {
            return new GeoJsonStyle(GetColorComponents(BrushPen.Color), EdgesPen.Width, GetColorComponents(BrushPen.Color), 10);
        }

        public override LegendItem GetLegendItem(string label)
        {
            int imgWidth = 25;
            int lineWidth = 2;

            // The far edges are inset by the line width, 25 − 2 = 23, which keeps the stroke
            // inside the 25×25 bitmap.
            int imgVertical = imgWidth - lineWidth;

            var quadImage = new Bitmap(imgWidth, imgWidth, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(quadImage);

            // The corners are (2,2), (2,23), (23,23) and (16,2). Pulling the top-right corner in
            // gives a slanted four-sided swatch instead of a square.
            var points = new List<Point>
                    {
                        new Point(lineWidth, lineWidth),
                        new Point(lineWidth, imgVertical),
                        new Point(imgVertical, imgVertical),
                        new Point(imgVertical-7, lineWidth)
                    };

            var gpath = new System.Drawing.Drawing2D.GraphicsPath();
            gpath.AddPolygon(points.ToArray());

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The fill is drawn before the outline so the edge pen draws on top of it.
            g.FillPath(BrushPen, gpath);
            g.DrawPolygon(EdgesPen, points.ToArray());

            return new LegendItem
            {
                label = label,
                imageData = ImageEncoding.ImageEncoder.ToBase64Png(quadImage),
                contentType = "image/png",
                height = imgWidth,
                width = imgWidth
            };
        }
    }
}
