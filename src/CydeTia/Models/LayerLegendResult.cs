namespace CydeTia.Models
{
    // ArcGIS REST reply of .../{serverType}/Layers: { "layers": [...] }.
    public class LayerLegendResult<TLayers>
    {
        public LayerLegendResult(TLayers layers)
        {
            this.layers = layers;
        }

        public TLayers layers { get; }
    }
}
