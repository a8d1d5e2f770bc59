/*
 * Pairs a layer id with its features, held as an untyped object.
 */
using System.Net.Http;
using System.Web.Http;

namespace CydeTia.Models
{
    public class LayerDataResponse
    {
        public int id { get; set; }
        public object features { get; set; }
    }
}
