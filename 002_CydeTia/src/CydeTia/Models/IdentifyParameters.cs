/*
 * Holds the settings for one identify request as plain settable properties. The constructor only
 * switches on returnGeometry, so every other field keeps its type default until a caller sets it.
 */
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class IdentifyParameters
    {
        public string Format { get; set; }
        public string geometry { get; set; }
        public string geometryType { get; set; }
        public string layers { get; set; }
        public int tolerance { get; set; }
        public string mapExtent { get; set; }
        public bool returnGeometry { get; set; }
        public string imageDisplay { get; set; }

        public IdentifyParameters()
        {
            returnGeometry = true;
        }
    }
}
