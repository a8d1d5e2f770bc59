using System.Collections.Generic;

namespace CydeTia.Models
{
    // Summary:
    //     Query Json Response.
    public class QueryJsonResponse
    {
        public SpatialReference spatialReference;

        /// <summary>
        /// Creates a response whose spatial reference is given by a well-known id
        /// </summary>
        public QueryJsonResponse(int wkid)
        {
            this.spatialReference = new WkidBasedSpatialReference(wkid);
        }

        public string displayFieldName { get; set; }
        public Dictionary<string, string> fieldAliases { get; set; }
        public List<Field> fields { get; set; }
        public string geometryType { get; set; }
        public string objectIdFieldName { get; set; }
        public List<Feature> features { get; set; }
    }
}
