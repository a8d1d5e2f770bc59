namespace App.Errors
{
    // Admin JSON reply when the layer asked for does not exist: { IsError = true }.
    public class LayerNotFoundResult<TIsError>
    {
        public LayerNotFoundResult(TIsError isError)
        {
            IsError = isError;
        }

        public TIsError IsError { get; }
    }
}
