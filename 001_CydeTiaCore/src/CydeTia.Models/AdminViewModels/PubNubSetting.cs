/*
 * Keeps the PubNub publish and subscribe keys as plain strings. The two are independent, so either
 * can be set without the other, and neither is checked here.
 */
namespace CydeTia.Models.AdminViewModels
{
    public class PubNubSetting
    {
        
        private string publishKey;
        
        private string subscribeKey;

        public string PublishKey
        {
            get
            {
                return this.publishKey;
            }
            set
            {
                this.publishKey = value;
            }
        }

        public string SubscribeKey
        {
            get
            {
                return this.subscribeKey;
            }
            set
            {
                this.subscribeKey = value;
            }
        }
    }
}
