/*
 * Both members are set once in the constructor and have no setter. The caller chooses their types.
 */
namespace CydeTia.Models
{
    // ArcGIS REST error body { "code", "message" }.
    public class StatusMessage<TCode, TMessage>
    {
        public StatusMessage(TCode code, TMessage message)
        {
            this.code = code;
            this.message = message;
        }

        public TCode code { get; }
        public TMessage message { get; }
    }
}
