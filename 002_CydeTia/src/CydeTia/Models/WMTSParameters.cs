/*
 * Holds WMTS tile request parameters: layer, tile matrix set and matrix, tile position, style and
 * format.
 */
using System;
using System.Net.Http;
using System.Web.Http;


namespace CydeTia.Models
{
    public class WMTSParameters
    {
        public string Layer { get; set; }
        public string Service { get; set; }
        public string Version { get; set; }
        public string Request { get; set; }
        public string TileMatrixSet { get; set; }
        public string Tilematrix { get; set; }
        /// <summary>
        /// Nullable, so a missing row or column stays null rather than becoming tile 0.
        /// </summary>
        public int? Tilerow { get; set; }
        public int? Tilecol { get; set; }
        public string Style { get; set; }
        public string Format { get; set; }
    }
}
