namespace App.Startup2
{
    // The call that the protection pass put into constructors and methods; it does nothing.
    internal static class NoOpHelper
    {
        internal static void Initialize()
        {
        }
    }
}
