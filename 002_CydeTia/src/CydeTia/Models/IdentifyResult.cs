/*
 * Describes one identify hit: its layer, a display value, an untyped attribute table and its
 * geometry. FindResult adds one more string, foundFieldName.
 */
using System.Collections;
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    /// <summary>
    /// See https://developers.arcgis.com/rest/services-reference/identify-map-service-.htm
    /// </summary>
    public class IdentifyResult
    {
        public int layerId { get; set; }
        public string layerName { get; set; }
        public object value { get; set; }
        public string displayFieldName { get; set; }
        /// <summary>
        /// Keys and values are untyped objects, so readers must cast each attribute.
        /// </summary>
        public Hashtable attributes { get; set; }
        public string geometryType { get; set; }
        public ReturnGeometry geometry { get; set; }
    }

    public class FindResult : IdentifyResult
    {
        public string foundFieldName { get; set; }
    }
}
