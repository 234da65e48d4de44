using System.Diagnostics;

namespace App.Core
{
    /// <summary>
    /// Opens folders and web addresses.
    /// </summary>
    public static class ExternalLinkOpener
    {
        /// <summary>
        /// Opens a folder or a web address with the shell.
        /// </summary>
        /// <param name="target">The folder or the web address.</param>
        public static void Open(string target)
        {
            // UseShellExecute lets the shell pick the handler for a folder or a web address. Newer
            // .NET defaults it to false.
            Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
        }
    }
}
