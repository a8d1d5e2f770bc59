namespace App.Errors
{
    // The error the service layer throws for a refused request (unsupported server type, licence limit,
    // bad input); controllers catch it and return its Message. Earlier name: CydeTia.CustomException.
    public class UnsupportedServerException : CydeTia.CustomException
    {
        public UnsupportedServerException(string message) : base(message)
        {
        }
    }
}
