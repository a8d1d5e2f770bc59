/*
 * Adds SOAP URLs and an auth info object to what CurrentVersionBasecs carries.
 */
using System.Web;

namespace CydeTia.Models
{
    public class ServerInfo: CurrentVersionBasecs
    {
        public string soapUrl { get; set; }
        public string secureSoapUrl { get; set; }
        public AuthInfo authInfo { get; set; }
    }

}
