/*
 * Carries the two values needed to reach an Azure Event Hub, the hub's name and its connection
 * string, each stored exactly as given with no parsing or validation.
 */
namespace CydeTia.Models.AdminViewModels
{
    public class AzureSetting
    {
        
        private string eventHubName;
        
        private string connectionString;

        public string EventHubName
        {
            get
            {
                return this.eventHubName;
            }
            set
            {
                this.eventHubName = value;
            }
        }

        public string ConnectionString
        {
            get
            {
                return this.connectionString;
            }
            set
            {
                this.connectionString = value;
            }
        }
    }
}
