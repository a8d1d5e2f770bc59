namespace lPsHEUbJPuWFYaU6NbT
{
    // ArcGIS REST error reply: { "error": { "code", "message" } }.
    public class FailureResult<TError>
    {
        public FailureResult(TError error)
        {
            this.error = error;
        }

        public TError error { get; }
    }
}
