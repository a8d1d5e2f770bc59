namespace Licensing
{
    /// <summary>
    /// Implicit values are 0 and 1, so reordering members changes them.
    /// </summary>
    enum TrialLimit
    {
        Trial_Days, // the number of trial days
        Runtime_Minutes, // the number of minutes that the application can run
    }
}
