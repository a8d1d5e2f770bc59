namespace CydeTia.Models
{
    // ArcGIS REST legend reply: { "layers": [...] }.
    public class ResponseWrapper2<TLayers>
    {
        public ResponseWrapper2(TLayers layers)
        {
            this.layers = layers;
        }

        public TLayers layers { get; }
    }
}
