namespace CydeTia.Models.AdminViewModels
{
    // A database of a data connection's server, as listed to the admin UI.
    public class DatabaseInfo
    {
        public string Name { get; set; }
    }
}
