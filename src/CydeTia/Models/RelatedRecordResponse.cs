/*
 * Serialized with Newtonsoft.Json. geometryType and spatialReference are left out of the JSON when
 * null, while fields and relatedRecordGroups are always written, as null if unset.
 */
using System.Collections.Generic;
using CydeTia.Models.CatalogViewModels;
using Newtonsoft.Json;

namespace CydeTia.Models
{
    // ArcGIS REST reply of queryRelatedRecords.
    public class RelatedRecordResponse
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string geometryType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SpatialReference spatialReference { get; set; }

        public List<Field> fields { get; set; }
        public List<RelatedRecordGroup> relatedRecordGroups { get; set; }
    }
}
