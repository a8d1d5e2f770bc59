namespace CydeTia.Models.AccountViewModels
{
    // Value of a user's "Role" claim.
    public enum Role
    {
        Admin,
        EditFeatures
    }
}
