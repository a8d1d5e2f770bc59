/*
 * Wraps the list of features that a query returns.
 */
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Models
{    
    public class QueryResponseObject
    {
        public List<FeatureVM> features { get; set; }
    }

}
