namespace App.Errors
{
    // Admin JSON reply of GET /Connection/GetConnections: { Connections }.
    public class ListResponse<TConnections>
    {
        public ListResponse(TConnections connections)
        {
            Connections = connections;
        }

        public TConnections Connections { get; }
    }
}
