namespace CydeTia.Models.AdminViewModels
{
    // Kind of a catalog record (admin tree, breadcrumbs, removal).
    public enum MetadataType
    {
        Folder,
        Service,
        Layer,
        OriginDomain
    }
}
