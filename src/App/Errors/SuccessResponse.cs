namespace App.Errors
{
    // Admin JSON reply of a call that went through: { IsError = false }.
    public class SuccessResponse<TIsError>
    {
        public SuccessResponse(TIsError isError)
        {
            IsError = isError;
        }

        public TIsError IsError { get; }
    }
}
