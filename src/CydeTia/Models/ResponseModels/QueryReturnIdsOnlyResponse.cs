/*
 * Object ids are held as int, so ids outside the 32-bit range cannot be represented.
 */
using System.Collections.Generic;

namespace CydeTia.Models.ResponseModels
{
    // ArcGIS REST reply of query?returnIdsOnly=true.
    public class QueryReturnIdsOnlyResponse
    {
        public string objectIdFieldName { get; set; }
        public List<int> objectIds { get; set; }
    }
}
