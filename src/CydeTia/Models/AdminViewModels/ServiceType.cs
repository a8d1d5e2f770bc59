namespace CydeTia.Models.AdminViewModels
{
    // Kind of a published service; its name is the {serverType} part of the REST URLs.
    // MapService and TileServer are the names other parts of the code give to a map service
    // (a cached one is a tile server): same value as MapServer, which ToString() gives.
    public enum ServiceType
    {
        FeatureServer = 0,
        MapServer = 1,
        MapService = 1,
        TileServer = 1
    }
}
