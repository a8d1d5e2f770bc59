namespace App.Errors
{
    // ArcGIS REST error reply: { "error": { "code", "message" } }.
    public class ErrorResult2<TError>
    {
        public ErrorResult2(TError error)
        {
            this.error = error;
        }

        public TError error { get; }
    }
}
