/*
 * Carries user-facing messages: LogError skips these, and ProgressHub relays their text.
 */
using System;

namespace CydeTia
{
    public class CustomException : Exception
    {
        public CustomException(string message) : base(message)
        {

        }
    }
}
