using System.Collections;
using CydeTia.Configs;
using CydeTia.Models;

namespace Identify
{
    // An identify/find result from a layer row, under the older FindService's name (see App.Identify.IdentifyResultFactory).
    internal static class ResultConverter
    {
        internal static IdentifyResult BuildIdentifyResult(Hashtable row, LayerConfig layer, bool returnGeometry, string format)
        {
            return App.Identify.IdentifyResultFactory.BuildIdentifyResult(row, layer, returnGeometry, format);
        }
    }
}
