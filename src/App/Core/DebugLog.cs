using System.Diagnostics;

namespace App.Core
{
    /// <summary>
    /// Writes what the program does to the trace listeners.
    /// </summary>
    public static class DebugLog
    {
        /// <summary>
        /// Writes a line.
        /// </summary>
        public static void Trace(string text)
        {
            // The call drops out of builds without the TRACE symbol.
            System.Diagnostics.Trace.WriteLine(text);
        }
    }
}
