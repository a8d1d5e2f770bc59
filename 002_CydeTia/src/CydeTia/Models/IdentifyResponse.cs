/*
 * Wraps the identify results in one list, which the constructor creates empty so callers can add
 * to it without a null check.
 */
using System.Collections.Generic;
using System.Web;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class IdentifyResponse
    {
        public List<IdentifyResult> results { get; set; }

        public IdentifyResponse()
        {
            results = new List<IdentifyResult>();
        }
    }
}
