namespace CydeTia.Models.AccountViewModels
{
    // Value of a user's "role" claim.
    public enum Role
    {
        Admin,
        EditFeatures
    }
}
