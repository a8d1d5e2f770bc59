/*
 * Describes one legend entry: a label, an image given either by url or as inline data with its
 * content type, and its pixel size.
 */
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class LegendItem
    {
        public string label { get; set; }
        public string url { get; set; }
        public string imageData { get; set; }
        public string contentType { get; set; }
        public int height { get; set; }
        public int width { get; set; }

        /// <summary>
        /// A label that is never set reads "&lt;Other&gt;".
        /// </summary>
        public LegendItem()
        {
            //default
            label = "<Other>";
        }
    }
}
