namespace App.Errors
{
    // An empty JSON object {} (reply of POST /Field/SyncLayerToTable when nothing went wrong).
    public class EmptyDomain
    {
    }
}
