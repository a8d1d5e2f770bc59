namespace CydeTia.Models
{
    // ArcGIS REST legend reply: { "layers": [...] }.
    public class ResultWrapper<TLayers>
    {
        public ResultWrapper(TLayers layers)
        {
            this.layers = layers;
        }

        public TLayers layers { get; }
    }
}
