using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CydeTia.Models
{
    /// <summary>
    /// Used in http get/post request s for common parameter for query
    /// </summary>
    public class CommonQueryParameter

    {
        public string WhereClause { get; set; }
        /// <summary>
        /// Nullable so a value that was left out can be told apart from zero.
        /// </summary>
        public int? maxAllowableOffset { get; set; }
        public bool returnGeometry { get; set; }
        public int? geometryPrecision { get; set; }
        public bool returnDistinctValues { get; set; }
        public string outSR { get; set; }
        public int parsedOutSR { get; set; }

        /// <summary>
        /// Geometry is returned unless a request sets returnGeometry to false.
        /// </summary>
        public CommonQueryParameter()
        {
            returnGeometry = true;
        }
    }
}
