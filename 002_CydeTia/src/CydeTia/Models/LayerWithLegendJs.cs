/*
 * Holds one layer's id, name, type and scale limits together with its legend items. legend has no
 * default and stays null until it is assigned.
 */
using System.Collections.Generic;
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class LayerWithLegendJs
    {
        public int layerId { get; set; }
        public string layerName { get; set; }
        public string layerType { get; set; }
        public int minScale { get; set; }
        public int maxScale { get; set; }
        public List<LegendItem>  legend { get; set; }
    }
}
