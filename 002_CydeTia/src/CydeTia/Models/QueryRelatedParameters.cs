/*
 * Adds related-record query fields to those inherited from CommonQueryParrameter, all kept as raw
 * strings or flags.
 */
using System.Net.Http;
using System.Web.Http;

namespace CydeTia.Models
{
    public class QueryRelatedParameters : CommonQueryParrameter
    {
        /// <summary>
        /// Kept as one unparsed string rather than a list of ids.
        /// </summary>
        public string objectIds { get; set; }

        public string relationshipId { get; set; }
        public string outFields { get; set; }
        public string definitionExpression { get; set; }
        public string gdbVersion { get; set; }
        public bool returnZ { get; set; }
        public bool returnM { get; set; }
    }
}
