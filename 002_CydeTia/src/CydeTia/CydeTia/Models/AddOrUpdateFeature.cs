using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CydeTia.Models
{
    /// <summary>
    /// features holds the request text as received; nothing in this class parses it.
    /// </summary>
    public class AddOrUpdateFeature
    {
        public String features { get; set; }
    }

    /// <summary>
    /// objectIds stays one string here, so turning it into separate ids happens outside this class.
    /// </summary>
    public class DeleteFeature
    {

        /// <summary>
        /// A list of ids. Reference: http://code.google.com/p/openrasta/source/browse/trunk/sandbox.redux/src/OpenRasta.Binding/ValuesConvertersRepository.cs. 
        /// takes a query parameter as comma seperated value. we need to make sure we punch that out.
        /// </summary>
        public string objectIds { get; set; }
    }
}
