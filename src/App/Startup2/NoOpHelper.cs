namespace App.Startup2
{
    // The call that the first commit's protection pass put into constructors (App.Startup2.NoOpHelper.Initialize()); as its name says, it does nothing.
    internal static class NoOpHelper
    {
        internal static void Initialize()
        {
        }
    }
}
