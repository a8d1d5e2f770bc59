namespace CydeTia.Models.AdminViewModels
{
    // A table of a data connection, as listed to the admin UI.
    public class TableInfo
    {
        public string Name { get; set; }
    }
}
