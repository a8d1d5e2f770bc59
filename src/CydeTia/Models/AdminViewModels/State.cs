namespace CydeTia.Models.AdminViewModels
{
    // Soft-delete state of a catalog record; new records are written with 0.
    // Valid is the other name the code gives to Active.
    public enum State
    {
        Active = 0,
        Valid = 0,
        Inactive = 1
    }
}
