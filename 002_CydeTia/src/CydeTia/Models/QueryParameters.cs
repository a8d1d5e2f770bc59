/*
 * Carries the inputs of a query as settable members, adding paging, filtering, geometry and output
 * options to those inherited from CommonQueryParrameter.
 */
using System;

namespace CydeTia.Models
{
    public class QueryParameters : CommonQueryParrameter
    {
        /// <summary>
        /// Nullable, so an unset offset stays null rather than reading as zero.
        /// </summary>
        public Int32? resultOffset { get; set; }
        public Int32? resultRecordCount { get; set; }
        public String callback { get; set; }
        public String outStatistics { get; set; }
        public String text { get; set; }
        public String where { get; set; }
        public String objectIds { get; set; }
        public String geometry { get; set; }
        public String geometryType { get; set; }
        /// <summary>
        /// Not nullable, so an unset inSR reads as 0.
        /// </summary>
        public Int32 inSR { get; set; }
        public String spatialRel { get; set; }
        public String relationParam { get; set; }
        public String time { get; set; }
        public String outFields { get; set; }
        /// <summary>
        /// Boolean flags read as false when unset.
        /// </summary>
        public Boolean returnIdsOnly { get; set; }
        public Boolean returnCountOnly { get; set; }
        public String orderByFields { get; set; }
        public Boolean returnZ { get; set; }
        public Boolean returnM { get; set; }
        public Boolean returnExtentOnly { get; set; }
    }
}
