/*
 * Holds, for the entity identified by Id, which edit events are enabled on three channels:
 * SignalR, PubNub and Azure. Each channel has separate switches for add, update and delete, giving
 * nine independent flags that are read and written directly with no logic between them. Every flag
 * starts false, so a new instance has all events switched off until some are set.
 */
namespace CydeTia.Models.AdminViewModels
{
    public class LayerEventSetting
    {
        
        /// <summary>
        /// Id defaults to 0 on a new instance, so this class cannot tell an unset Id apart from a
        /// real 0.
        /// </summary>
        private int id;
        
        /// <summary>
        /// The SignalR flags cover add, update and delete separately, so enabling add does not turn
        /// on update or delete.
        /// </summary>
        private bool signalRIsAddEventEnabled;
        
        private bool signalRIsUpdateEventEnabled;
        
        private bool signalRIsDeleteEventEnabled;
        
        /// <summary>
        /// The PubNub switches mirror the SignalR ones one for one.
        /// </summary>
        private bool pubNubIsAddEventEnabled;
        
        private bool pubNubIsUpdateEventEnabled;
        
        private bool pubNubIsDeleteEventEnabled;
        
        /// <summary>
        /// The Azure fields are declared in the order add, delete, update, unlike the other two
        /// channels. The order has no effect, since each flag is reached only through its own named
        /// property.
        /// </summary>
        private bool azureIsAddEventEnabled;
        
        private bool azureIsDeleteEventEnabled;
        
        private bool azureIsUpdateEventEnabled;

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public bool SignalRIsAddEventEnabled
        {
            get
            {
                return this.signalRIsAddEventEnabled;
            }
            set
            {
                this.signalRIsAddEventEnabled = value;
            }
        }

        public bool SignalRIsUpdateEventEnabled
        {
            get
            {
                return this.signalRIsUpdateEventEnabled;
            }
            set
            {
                this.signalRIsUpdateEventEnabled = value;
            }
        }

        public bool SignalRIsDeleteEventEnabled
        {
            get
            {
                return this.signalRIsDeleteEventEnabled;
            }
            set
            {
                this.signalRIsDeleteEventEnabled = value;
            }
        }

        public bool PubNubIsAddEventEnabled
        {
            get
            {
                return this.pubNubIsAddEventEnabled;
            }
            set
            {
                this.pubNubIsAddEventEnabled = value;
            }
        }

        public bool PubNubIsUpdateEventEnabled
        {
            get
            {
                return this.pubNubIsUpdateEventEnabled;
            }
            set
            {
                this.pubNubIsUpdateEventEnabled = value;
            }
        }

        public bool PubNubIsDeleteEventEnabled
        {
            get
            {
                return this.pubNubIsDeleteEventEnabled;
            }
            set
            {
                this.pubNubIsDeleteEventEnabled = value;
            }
        }

        public bool AzureIsAddEventEnabled
        {
            get
            {
                return this.azureIsAddEventEnabled;
            }
            set
            {
                this.azureIsAddEventEnabled = value;
            }
        }

        public bool AzureIsDeleteEventEnabled
        {
            get
            {
                return this.azureIsDeleteEventEnabled;
            }
            set
            {
                this.azureIsDeleteEventEnabled = value;
            }
        }

        public bool AzureIsUpdateEventEnabled
        {
            get
            {
                return this.azureIsUpdateEventEnabled;
            }
            set
            {
                this.azureIsUpdateEventEnabled = value;
            }
        }
    }
}
