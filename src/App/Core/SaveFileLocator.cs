using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AngryBirdsScoreSaver.ABSCommon;

namespace App.Core
{
    /// <summary>
    /// A backup on this machine.
    /// </summary>
    public class SaveFile
    {
        /// <summary>
        /// Gets or sets the backup's folder.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the name the user gave the backup.
        /// </summary>
        public string SaveName { get; set; }

        /// <summary>
        /// Gets or sets the device the backup came from: its UDID.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets when the backup was made.
        /// </summary>
        public DateTime SaveDate { get; set; }

        /// <summary>
        /// Gets or sets the game's version.
        /// </summary>
        public ExistingVersions Version { get; set; }
    }

    /// <summary>
    /// Finds and removes the backups that <see cref="DeviceAppData"/> writes under
    /// Documents/&lt;UDID&gt;/&lt;version&gt;/DrateDex_&lt;name&gt;_&lt;date&gt; in the user's folder.
    /// </summary>
    public static class SaveFileLocator
    {
        /// <summary>
        /// The form of the date in a backup folder's name.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd HH.mm.ss";

        private const string FolderPrefix = "DrateDex_";

        /// <summary>
        /// Lists the backups of every device and game.
        /// </summary>
        public static List<SaveFile> FetchSaves()
        {
            List<SaveFile> saves = new List<SaveFile>();
            string documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StorageNames.DocumentsFolder);
            if (!Directory.Exists(documents))
            {
                return saves;
            }

            // Each subfolder is taken as a device, and its folder name becomes DeviceName.
            foreach (string device in Directory.GetDirectories(documents))
            {
                // Version folders are matched by enum member name, so renaming a member hides
                // backups already stored under the old name.
                foreach (ExistingVersions version in Enum.GetValues<ExistingVersions>())
                {
                    string versionFolder = Path.Combine(device, version.ToString());
                    if (!Directory.Exists(versionFolder))
                    {
                        continue;
                    }

                    foreach (string folder in Directory.GetDirectories(versionFolder, FolderPrefix + "*"))
                    {
                        // The name may hold '_', the date doesn't.
                        string nameAndDate = Path.GetFileName(folder).Substring(FolderPrefix.Length);
                        // For example, "DrateDex_my_run_<date>" yields the name "my_run".
                        int split = nameAndDate.LastIndexOf('_');
                        DateTime date;
                        // Folders with no '_', or with a date not exactly in DateFormat, are
                        // skipped without error. The invariant culture keeps parsing independent
                        // of the user's locale.
                        if (split >= 0 && DateTime.TryParseExact(nameAndDate.Substring(split + 1), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            saves.Add(new SaveFile
                            {
                                Path = folder,
                                SaveName = nameAndDate.Substring(0, split),
                                DeviceName = Path.GetFileName(device),
                                SaveDate = date,
                                Version = version
                            });
                        }
                    }
                }
            }

            return saves;
        }

        /// <summary>
        /// Removes a backup's folder, if there is one.
        /// </summary>
        /// <param name="path">The backup's folder.</param>
        public static void Delete(string path)
        {
            // A null or missing path does nothing, since Directory.Exists gives false for it. The
            // delete is recursive.
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
