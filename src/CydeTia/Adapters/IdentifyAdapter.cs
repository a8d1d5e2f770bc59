using System.Collections;
using CydeTia.Configs;
using CydeTia.Models;

namespace CydeTia.Adapters
{
    // An identify/find result from a layer row, under the older services' name (see App.Identify.IdentifyResultFactory).
    internal static class IdentifyAdapter
    {
        internal static IdentifyResult ParseIdentifyResult(Hashtable row, LayerConfig layer, bool returnGeometry, string format)
        {
            return App.Identify.IdentifyResultFactory.BuildIdentifyResult(row, layer, returnGeometry, format);
        }
    }
}
