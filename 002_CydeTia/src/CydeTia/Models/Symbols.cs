/*
 * Models map symbols. UniqueSymbol pairs a value, and ClassBreakSymbol a float MaxValue, with a
 * SymbolInfo, and each concrete SymbolInfo builds its own LegendItem. PirtureMarkerSymbolInfo
 * wraps one image, hands it out through GetImage, and encodes it as the legend picture.
 */
using System.Drawing;
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CydeTia.Imaging;

namespace CydeTia.Models
{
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
    }
    public class PirtureMarkerSymbolInfo : SymbolInfo, IPointSymbol
    {
        public Image Image { get; set; }

        public Image GetImage()
        {
            return Image;
        }

        public override LegendItem GetLegendItem(string label)
        {
            // Image must be set before this call, because its width, height and base64 encoding
            // are all read here. The content type is always given as PNG.
            return new LegendItem()
            {
                label = label,
                imageData = ImageEncoder.ImageToBase64(Image),
                contentType = "image/png",
                height = Image.Height,
                width = Image.Width
            };
        }
    }

}
