/*
 * Pairs a name with a type string; both start null.
 */
using System.Web;

namespace CydeTia.Models
{
    public class ServiceJs
    {
        public string name { get; set; }
        public string type { get; set; }
    }
}
