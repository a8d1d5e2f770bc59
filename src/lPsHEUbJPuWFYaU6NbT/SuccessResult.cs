namespace lPsHEUbJPuWFYaU6NbT
{
    // ArcGIS REST reply of a single feature: { "feature": ... }.
    public class SuccessResult<TFeature>
    {
        public SuccessResult(TFeature feature)
        {
            this.feature = feature;
        }

        public TFeature feature { get; }
    }
}
