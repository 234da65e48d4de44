using System;
using System.Text;
using System.Reflection;
using System.Windows;

namespace App.Core
{
    public class AppInfo : AppInfoBase
    {
        // Angry Birds ScoreSaver verison.
        private Version _version = EntryVersion;


        public AppInfo()
        {

        }

        /// <summary>
        /// Gets the version of the current application.
        /// </summary>
        public static Version EntryVersion
        {
            get
            {
                // Read once at type initialization, so every call returns the same Version
                // instance.
                return _currentAssemblyVersion;
            }
        }

        /// <summary>
        /// Gets the current application version.
        /// </summary>
        private static Version _currentAssemblyVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get { return ResourceLocator.GetString(15856); }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public override string Description
        {
            get { return ResourceLocator.GetString(15939); }
        }

        /// <summary>
        /// Gets the application version.
        /// </summary>
        /// <returns></returns>
        public override Version GetVersion()
        {
            // Starts as EntryVersion and changes only through SetVersion on this instance.
            return _version;
        }

        /// <summary>
        /// Sets the application version.
        /// </summary>
        public void SetVersion(Version version)
        {
            // Affects only this instance; EntryVersion keeps the entry assembly version. Null is
            // stored as given.
            _version = version;
        }
    }
}
