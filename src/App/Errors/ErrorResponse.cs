namespace App.Errors
{
    // Admin JSON error reply { IsError, Error }, as the admin controllers write it elsewhere.
    public class ErrorResponse<TIsError, TError>
    {
        public ErrorResponse(TIsError isError, TError error)
        {
            IsError = isError;
            Error = error;
        }

        public TIsError IsError { get; }
        public TError Error { get; }
    }
}
