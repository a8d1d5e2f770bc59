/*
 * Holds options shared by query requests: a where clause, nullable offset and precision values
 * left null when unset, and geometry and distinct-value flags.
 */
using System.Web;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class CommonQueryParrameter
    {
        public string WhereClause { get; set; }
        public string f { get; set; }
        public int? maxAllowableOffset { get; set; }
       
        public bool returnGeometry { get; set; }
        public int? geometryPrecision { get; set; }
        public int outSR { get; set; }
        public bool returnDistinctValues { get; set; }
        
        public CommonQueryParrameter()
        {
            // Geometry comes back unless the caller sets this to false.
            returnGeometry = true;
        }
    }
}
