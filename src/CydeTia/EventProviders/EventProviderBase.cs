namespace CydeTia.EventProviders
{
    // The older name of Eventing.EventEmitter, which the first-generation providers derive from.
    public abstract class EventProviderBase : Eventing.EventEmitter
    {
    }
}
