using CydeTia.IdentityServer;
using Microsoft.AspNet.Identity.EntityFramework;

namespace CydeTia.Core.Models
{
    /// <inheritdoc />
    /// <summary>
    /// The CS context.
    /// </summary>
    public abstract class CSContext : IdentityDbContext<ApplicationUser>
    {
        /// <summary>
        /// Create an instance of the context.
        /// </summary>
        /// <returns>
        /// The <see cref="CSContext"/>.
        /// </returns>
        public abstract CSContext Create();

        /// <inheritdoc />
        /// <summary>
        /// Initializes a new instance of the <see cref="CSContext"/> class.
        /// </summary>
        public CSContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }
    }
}
