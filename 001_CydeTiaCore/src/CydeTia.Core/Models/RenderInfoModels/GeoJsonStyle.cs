/*
 * Holds a GeoJSON drawing style: line and fill colors as integer lists, a line width and a point
 * radius.
 */
using System.Collections.Generic;

namespace CydeTia.Core.Models.RenderInfoModels
{
    public class GeoJsonStyle
    {
        public List<int> lineColor { get; set; }

        public double lineWidth { get; set; }

        public List<int> fillColor { get; set; }

        public int radius { get; set; }

        /// <summary>
        /// Leaves both color lists null until they are set.
        /// </summary>
        public GeoJsonStyle()
        {
        }

        public GeoJsonStyle(List<int> lineColor, double lineWidth, List<int> fillColor, int radius)
        {
            this.lineColor = lineColor;
            this.lineWidth = lineWidth;
            this.fillColor = fillColor;
            this.radius = radius;
        }
    }
}
