/*
 * Wraps the geometry under a "geometry" key, normalizes it, passes it to FileManager.ReadFromJson,
 * then returns the result of converting it with ArcJsonConverter.
 */
using CydeTia.Core.Topology.Arcs;
using CydeTia.Core.Topology.Rings;
using JsonNormalization;
using Newtonsoft.Json.Linq;

namespace CydeTia.Core.Topology
{
    public class Topology
    {
        public static JObject Convert(JObject o)
        {
            var json = JsonNormalizer.NormalizeObject(new JObject(){ { "geometry", o}});
            FileManager.ReadFromJson(json);

            ArcJsonConverter converter = new ArcJsonConverter(json);

            return converter.Convert();
        }
    }
}
