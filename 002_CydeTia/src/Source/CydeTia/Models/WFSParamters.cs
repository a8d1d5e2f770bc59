/*
 * Holds the service, version, request, type name and result type of a WFS request as five settable
 * strings.
 */
namespace CydeTia.Models
{
    using System;
    using System.Web;

    /// <summary>
    /// WFS web request parameters
    /// </summary>
    public class WFSParameters
    {
        public string Service { get; set; }

        public string Version { get; set; }

        public string Request { get; set; }

        public string TypeName { get; set; }

        public string ResultType { get; set; }
    }
}
