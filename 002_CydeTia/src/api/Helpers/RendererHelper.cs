/*
 * Turns a layer's dynamic, Esri-style renderer description into RenderInfo objects that hold
 * System.Drawing pens, brushes and bitmaps ready for drawing. GetRenderInfo picks the renderer
 * kind and calls _getSymbolInfo for each symbol it finds. _getSymbolInfo builds the drawing
 * objects for that symbol and stamps it with a legend label. Picture markers take a side path:
 * _getImage decodes the base64 data through _base64ToImage and then scales it with _resizeImage.
 * Widths and sizes are divided by 0.75 throughout, so every input measure grows by a factor of
 * 4/3.
 */
using App.Errors;
using CydeTia.Configs;
using CydeTia.Enums;
using CydeTia.Models;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Net.Http;
using System.Web;
using System.Drawing.Imaging;
using System.IO;

namespace CydeTia.Helpers
{
    public class RendererHelper
    {
        /// <summary>
        /// Any style name not listed here, null included, falls through to Solid.
        /// </summary>
        public DashStyle _toDashStyle(string style)
        {
            switch (style)
            {
                case "esriSLSDash":
                    return DashStyle.Dash;
                case "esriSLSDashDot":
                    return DashStyle.DashDot;
                case "esriSLSDashDotDot":
                    return DashStyle.DashDotDot;
                case "esriSLSDot":
                    return DashStyle.Dot;
            }
            return DashStyle.Solid;
        }

        /// <summary>
        /// The input array is ordered [R, G, B, A], while FromArgb takes alpha first, so element 3
        /// becomes alpha. For example, [255, 0, 0, 128] gives half-transparent red. FromArgb throws
        /// if any element is outside 0 to 255.
        /// </summary>
        public Color _convertArrayToColor(dynamic colorArray)
        {
            return Color.FromArgb((int)colorArray[3], (int)colorArray[0], (int)colorArray[1], (int)colorArray[2]);
        }

        public RenderInfo GetRenderInfo(LayerConfig layer)
        {
            // Enum.Parse matches names case-sensitively and throws ArgumentException for an
            // unknown name. The default case below therefore only catches RenderType members that
            // have no branch here.
            var type = (RenderType)Enum.Parse(typeof(RenderType), (string)layer.DrawingInfo.renderer.type);

            switch (type)
            {
                case RenderType.simple:
                    var simpleInfo = _getSymbolInfo(layer.DrawingInfo.renderer.symbol, "");
                    var simple = new SimpleRenderInfo()
                    {
                        DefaultSymbolInfo = simpleInfo,
                    };
                    return simple;

                case RenderType.classBreaks:
                    var classInfo = new ClassBreakRenderInfo();
                    // minValue serves only as the lower bound in the first class's legend label.
                    classInfo.MinValue = (float)layer.DrawingInfo.renderer.minValue;
                    classInfo.ColumnName = (string)layer.DrawingInfo.renderer.field;
                    classInfo.DefaultSymbolInfo = _getSymbolInfo(layer.DrawingInfo.renderer.defaultSymbol, "");
                    classInfo.ClassBreakSymbols = new List<ClassBreakSymbol>();

                    var breakInfos = (object[])layer.DrawingInfo.renderer.classBreakInfos;
                    // The P2 format multiplies by 100, so 0.25 shows as a culture-formatted "25.00
                    // %". Each label runs from the previous break's max to its own max. For
                    // example, a min of 0 with maxes 0.5 and 1 gives "0.00 % - 50.00 %" and then
                    // "50.00 % - 100.00 %". Breaks keep the order of the input array.
                    string lastMax = string.Format("{0:P2}", classInfo.MinValue);
                    foreach (dynamic info in breakInfos)
                    {
                        var item = (float)info.classMaxValue;
                        var max = string.Format("{0:P2}", item);
                        classInfo.ClassBreakSymbols.Add(new ClassBreakSymbol()
                        {
                            MaxValue = item,
                            SymbolInfo = _getSymbolInfo(info.symbol, string.Format("{0} - {1}", lastMax, max))
                        });
                        lastMax = max;
                    }
                    return classInfo;
                case RenderType.uniqueValue:
                    var uniqueInfo = new UniqueRenderInfo();
                    // The raw value is stored for matching, and its ToString becomes the legend
                    // label. A null value gives a null label.
                    uniqueInfo.ColumnName = (string)layer.DrawingInfo.renderer.field1;
                    uniqueInfo.DefaultSymbolInfo = _getSymbolInfo(layer.DrawingInfo.renderer.defaultSymbol, "");
                    uniqueInfo.UniqueSymbols = new List<UniqueSymbol>();

                    var uniqueValues = (object[])layer.DrawingInfo.renderer.uniqueValueInfos;
                    foreach (dynamic value in uniqueValues)
                    {
                        uniqueInfo.UniqueSymbols.Add(new UniqueSymbol()
                        {
                            Value = value.value,
                            SymbolInfo = _getSymbolInfo(value.symbol, value.value?.ToString())
                        });
                    }
                    return uniqueInfo;
                default:
                    throw new UnsupportedServerException("Type not recognized");
            }
        }

        public SymbolInfo _getSymbolInfo(dynamic symbol, string labelName)
        {
            // A missing symbol is rejected here, so the defaultSymbol of a classBreaks or
            // uniqueValue renderer must also be present.
            if (symbol == null) 
            { 
                throw new UnsupportedServerException("Symbol can not be null"); 
            }

            SymbolInfo result = null;
            var type = (EsriSymbolType)Enum.Parse(typeof(EsriSymbolType), (string)symbol.type);
            // Every width and size is divided by this scale. For example, a line width of 1.5
            // becomes a 2-unit pen, and a marker size of 6 becomes 8.
            float scale = 0.75f;
            switch (type)
            {
                case EsriSymbolType.esriPMS:
                    var pictureInfo = new PirtureMarkerSymbolInfo();
                    // Only the width is passed on; _resizeImage derives the height from the
                    // image's aspect ratio.
                    pictureInfo.Image = this._getImage(symbol.imageData, (int)symbol.width);
                    result = pictureInfo;
                    break;
                case EsriSymbolType.esriSLS:
                    var outlineColor = symbol.color;
                    var pen = new Pen(_convertArrayToColor(outlineColor));
                    pen.Width = (float)symbol.width / scale;
                    pen.DashStyle = _toDashStyle(symbol.style);
                    var simpleLine = new SimpleLineSymbolInfo();
                    simpleLine.EdgesPen = pen;
                    result = simpleLine;
                    break;
                case EsriSymbolType.esriSFS:
                    var fillColor = symbol.color;
                    var fillOutline = symbol.outline;
                    
                    var simpleFill = new SimpleFillSymbolInfo();
                    simpleFill.BrushPen = new SolidBrush(_convertArrayToColor(fillColor));

                    var fillPen = new Pen(_convertArrayToColor(fillOutline.color));
                    fillPen.Width = (float)fillOutline.width / scale;
                    fillPen.DashStyle = _toDashStyle(fillOutline.style);
                    simpleFill.EdgesPen = fillPen;
                    result = simpleFill;
                    break;
                case EsriSymbolType.esriSMS:
                    var markerColor = symbol.color;
                    var markerOutline = symbol.outline;
                    var fillPen2 = new Pen(_convertArrayToColor(markerOutline.color));
                    fillPen2.Width = (float)markerOutline.width / scale;
                    fillPen2.DashStyle = DashStyle.Solid;
                    // Inset draws the outline inside the marker shape, so the outline does not
                    // grow the marker beyond Size.
                    fillPen2.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    var simpleMarker = new SimpleMarkerSymbolInfo();
                    // The style string must exactly match a SimpleMarkerSymbolStyle member name,
                    // or Enum.Parse throws.
                    simpleMarker.SimpleMarkeSymbolStyle = (SimpleMarkerSymbolStyle)Enum.Parse(typeof(SimpleMarkerSymbolStyle), symbol.style);
                    simpleMarker.Size = (float)symbol.size / scale;
                    simpleMarker.BrushPen = new SolidBrush(_convertArrayToColor(markerColor));
                    simpleMarker.EdgesPen = fillPen2;
                    result = simpleMarker;
                    break;
            }
            // The label is set after the switch, so every symbol kind gets it. Default and simple
            // symbols receive an empty string.
            result.LegendName = labelName;
            return result;
        }

        public Image _getImage(string base64, int width)
        {
            // Uses the same 0.75 scale as the other symbols. A width of 24 becomes 32 pixels, and
            // the cast to int drops any fraction.
            int sWidth = (int)((decimal)width / 0.75m);
            var fullSize = _base64ToImage(base64.ToString());
            return this._resizeImage(fullSize, sWidth);
        }

        public Image _base64ToImage(string base64String)
        {
            // Convert Base64 String to byte[]
            byte[] imageBytes = Convert.FromBase64String(base64String);
            // An image loaded by FromStream needs its stream for its whole lifetime. Copying it
            // into a new Bitmap gives an independent image, so both the stream and the source
            // image can be disposed.
            using (MemoryStream ms = new MemoryStream(imageBytes, 0, imageBytes.Length))
            {
                // Convert byte[] to Image
                using (Image streamImage = Image.FromStream(ms, true))
                {
                    return new Bitmap(streamImage);
                }
            }
        }

        /// <summary>
        /// The height keeps the aspect ratio. For example, a 200x100 image resized to width 32
        /// gives a ratio of 0.16 and a height of 16. If the height rounds down to 0, as with
        /// 1000x10 at width 32, the Bitmap constructor throws.
        /// </summary>
        public System.Drawing.Image _resizeImage(System.Drawing.Image image, int width)
        {
            double ratio = width * 1.0 / image.Width;
            int newHeight = (int)(image.Height * ratio);
            var newImage = new System.Drawing.Bitmap(width, newHeight);
            // The using block disposes the image passed in, so callers must not touch it after
            // this call.
            using (image)
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(newImage))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.DrawImage(image, new Rectangle(0, 0, width, newHeight));
                    // Returning here disposes the Graphics and the source image, but newImage
                    // stays alive and now belongs to the caller.
                    return newImage;
                }
            }
        }
    }
}
