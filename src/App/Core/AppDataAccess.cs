using System.Collections.Generic;
using System.IO;
using AMDeviceLib;
using AngryBirdsScoreSaver.ABSCommon;

namespace App.Core
{
    /// <summary>
    /// Copies a game's data files between its Documents on the device and the backups on this machine.
    /// </summary>
    public class AppDataAccess
    {
        private DeviceConnection _Device;
        private string _BundleId;
        private string[] _DataFiles;

        /// <summary>
        /// Initializes the <see cref="AppDataAccess"/> instance.
        /// </summary>
        /// <param name="device">The device the game is on.</param>
        /// <param name="bundleId">The game's bundle id.</param>
        /// <param name="version">The game's version, which names its data files.</param>
        public AppDataAccess(DeviceConnection device, string bundleId, ExistingVersions version)
        {
            _Device = device;
            _BundleId = bundleId;

            // The highscore file first, then the settings file.
            _DataFiles = version == ExistingVersions.BadPiggies
                ? new string[] { StorageNames.ProgressFile, StorageNames.SettingsXmlFile }
                : new string[] { StorageNames.HighScoresFile, StorageNames.SettingsLuaFile, StorageNames.AchievementsFile };
        }

        /// <summary>
        /// Copies the game's data files from the device into the backup folder.
        /// </summary>
        /// <param name="folder">The backup folder.</param>
        public SaveResult LoadBackupAsync(string folder)
        {
            ISaveArchive container = OpenContainer();
            // With no container the list is empty, so the loop never touches container and the
            // method reports no save data.
            List<string> onDevice = container == null ? new List<string>() : container.ListDirectory(StorageNames.DocumentsFolder);
            int copied = 0;

            foreach (string name in _DataFiles)
            {
                if (onDevice.Contains(name))
                {
                    // FileMode.Create overwrites an earlier backup. The folder must already exist.
                    using (FileStream target = new FileStream(Path.Combine(folder, name), FileMode.Create))
                    {
                        container.CopyFromDevice(ToDevicePath(name), target, 4096, false, null);
                    }

                    copied++;
                }
            }

            // Files missing on the device are skipped. The copy succeeds if at least one file was
            // copied.
            if (copied == 0)
            {
                return new SaveResult { Success = false, Error = new SaveErrorInfo("The game has no save data on the device yet.") };
            }

            return new SaveResult { Success = true };
        }

        /// <summary>
        /// Writes a backup folder's data files, or one chosen file, back to the device.
        /// </summary>
        /// <param name="path">A backup folder, or a file.</param>
        /// <param name="options">Which of the game's files a chosen file is written back as.</param>
        /// <returns>true when something was written and nothing failed.</returns>
        public bool SaveBackup(string path, SaveOptions options)
        {
            ISaveArchive container = OpenContainer();
            if (container == null)
            {
                return false;
            }

            if (Directory.Exists(path))
            {
                int written = 0;
                foreach (string name in _DataFiles)
                {
                    string file = Path.Combine(path, name);
                    if (File.Exists(file))
                    {
                        // Copying stops at the first failure. Files already written stay on the
                        // device.
                        if (!CopyToDevice(container, file, name))
                        {
                            return false;
                        }

                        written++;
                    }
                }

                // A folder that holds none of the game's files gives false.
                return written > 0;
            }

            // Index 1 is the settings file for both versions and index 0 the highscore or progress
            // file. The chosen file's own name is ignored.
            return File.Exists(path) && CopyToDevice(container, path, _DataFiles[options == SaveOptions.SettingsData ? 1 : 0]);
        }

        /// <summary>
        /// Deletes the game's data file of that name on the device.
        /// </summary>
        /// <param name="path">A path that ends in the data file's name.</param>
        public bool DeleteBackupAsync(string path)
        {
            ISaveArchive container = OpenContainer();
            // Only the file name is used, so the folder part of path is irrelevant.
            return container != null && container.DeleteFile(ToDevicePath(Path.GetFileName(path)));
        }

        private ISaveArchive OpenContainer()
        {
            // The archive is opened once per bundle and reused. It can still be null if opening
            // fails.
            if (_Device.GetArchive(_BundleId) == null)
            {
                _Device.OpenArchive(_BundleId, true);
            }

            return _Device.GetArchive(_BundleId);
        }

        private static bool CopyToDevice(ISaveArchive container, string file, string name)
        {
            using (FileStream source = File.OpenRead(file))
            {
                return container.CopyToDevice(source, ToDevicePath(name));
            }
        }

        private static string ToDevicePath(string name)
        {
            // Device paths use '/', which Path.Combine would not produce on Windows.
            return StorageNames.DocumentsFolder + "/" + name;
        }
    }
}
