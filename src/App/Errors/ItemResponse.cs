namespace App.Errors
{
    // Admin JSON reply of POST /Connection/PostConnection: { Connection }.
    public class ItemResponse<TConnection>
    {
        public ItemResponse(TConnection connection)
        {
            Connection = connection;
        }

        public TConnection Connection { get; }
    }
}
