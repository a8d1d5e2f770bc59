/*
 * Holds WMS request parameters such as bounding box, image size, layers, styles and formats,
 * mostly as unparsed strings.
 */
using System;
using System.Net.Http;
using System.Web.Http;

namespace CydeTia.Models
{
    public class WMSParameters
    {
        public string Service { get; set; }
        public string Version { get; set; }
        public string Request { get; set; }
        public string CRS { get; set; }
        public string Bbox { get; set; }
        public string BboxSR { get; set; }
        /// <summary>
        /// Nullable, so an absent width or height stays null instead of reading as 0.
        /// </summary>
        public int? Width { get; set; }
        public int? Height { get; set; }
        public string Layers { get; set; }
        public string Query_Layers { get; set; }
        public string Exceptions { get; set; }
        public string Format { get; set; }
        public string Info_Format { get; set; }
        public string Bgcolor { get; set; }
        public string Styles { get; set; }
        public bool? Transparent { get; set; }
        public int I { get; set; }
        public int J { get; set; }
        public int PixelX => I;
        public int PixelY => J;
    }
}
