/*
 * Holds a query result as settable members: field metadata, an alias map, the geometry type and
 * features.
 */
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Models
{
    public class QueryJsonResponse
    {
        public string displayFieldName { get; set; }
        public Dictionary<string,string> fieldAliases { get; set; }
        public List<Field> fields { get; set; }
        public string geometryType { get; set; }
        public string objectIdFieldName { get; set; }
        public SpatialReference spatialReference;
        public List<Feature> features { get; set; }

        public QueryJsonResponse()
        {
            // Set here so a new instance never holds a null spatialReference.
            spatialReference = new WkidBasedSpatialReference();
        }
    }
}
