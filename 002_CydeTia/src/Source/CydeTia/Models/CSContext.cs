/*
 * Identity database context over ApplicationUser accounts; the static Create factory returns a new
 * context on each call.
 */
namespace CydeTia.Models
{
    using System.Data.Entity;
    using Microsoft.AspNet.Identity.EntityFramework;
    using CydeTia.IdentityServer;

    public class CSContext : IdentityDbContext<ApplicationUser>
    {
        internal static CSContext Create()
        {
            return new CSContext();
        }
    }
}
