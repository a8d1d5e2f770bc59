namespace Helpers2
{
    // The same helper under the namespace the controllers import.
    public class ServerHelper : CydeTia.Core.ServerHelper
    {
    }
}
