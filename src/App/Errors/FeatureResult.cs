namespace App.Errors
{
    // ArcGIS REST reply of a single feature: { "feature": ... }.
    public class FeatureResult<TFeature>
    {
        public FeatureResult(TFeature feature)
        {
            this.feature = feature;
        }

        public TFeature feature { get; }
    }
}
