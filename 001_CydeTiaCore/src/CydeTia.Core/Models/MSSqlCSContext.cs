/*
 * SQL Server context that adds no provider or schema settings beyond the shared base.
 */
namespace CydeTia.Core.Models
{
    public class MSSqlCSContext : CSContext
    {
        public MSSqlCSContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }

        public override CSContext Create()
        {
            return new MSSqlCSContext(ServerHelper.ConnectionString);
        }
    }
}
