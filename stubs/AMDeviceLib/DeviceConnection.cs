// Stand-in for AMDeviceLib, the library that talks to a connected iPhone or iPad: only the members Birds' Score calls.
// A device is not rebuilt: the stand-in serves one from a folder on disk and does the real file work there.
//   device.txt                          Key=Value lines: UniqueDeviceID, DeviceName, ProductType, ModelNumber, DeviceColor
//   Applications/<bundle id>/icon.png   one folder for each installed app, with its icon
//   Applications/<bundle id>/Documents  the app's documents
//   Media/                              the media area that "com.apple.afc" serves (DCIM/100APPLE)
// The connected devices are the folders under Devices/ beside this library.
using System;
using System.Collections.Generic;
using System.IO;

namespace AMDeviceLib
{
    /// <summary>
    /// A connection to an iPhone or iPad.
    /// </summary>
    public class DeviceConnection
    {
        /// <summary>
        /// The name of the media area's file service.
        /// </summary>
        public const string MediaService = "com.apple.afc";

        private const string InfoFile = "device.txt";

        private readonly object _SyncRoot = new object();
        private readonly string _Folder;
        private readonly Dictionary<string, string> _Info = new Dictionary<string, string>();
        private readonly Dictionary<string, ISaveArchive> _Archives = new Dictionary<string, ISaveArchive>();

        /// <summary>
        /// Connects to the stand-in device kept in a folder.
        /// </summary>
        /// <param name="folder">The device's folder.</param>
        public DeviceConnection(string folder)
        {
            _Folder = folder;
            foreach (string line in File.ReadAllLines(Path.Combine(folder, InfoFile)))
            {
                string[] pair = line.Split('=', 2);
                if (pair.Length == 2)
                {
                    _Info[pair[0].Trim()] = pair[1].Trim();
                }
            }
        }

        /// <summary>
        /// Finds the connected device: the first folder under Devices/ beside this library; null when there is none.
        /// </summary>
        public static DeviceConnection FindConnected()
        {
            string devices = Path.Combine(AppContext.BaseDirectory, "Devices");
            if (Directory.Exists(devices))
            {
                foreach (string folder in Directory.GetDirectories(devices))
                {
                    if (File.Exists(Path.Combine(folder, InfoFile)))
                    {
                        return new DeviceConnection(folder);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the device's UDID.
        /// </summary>
        public string DeviceUniqueIdentifier
        {
            get { return GetInfo("UniqueDeviceID"); }
        }

        /// <summary>
        /// Gets the device's UDID.
        /// </summary>
        public string DeviceId
        {
            get { return DeviceUniqueIdentifier; }
        }

        /// <summary>
        /// Gets the name the owner gave the device.
        /// </summary>
        public string DeviceName
        {
            get { return GetInfo("DeviceName"); }
        }

        /// <summary>
        /// Gets the product type, such as "iPhone3,1".
        /// </summary>
        public string ProductType
        {
            get { return GetInfo("ProductType"); }
        }

        /// <summary>
        /// Gets Apple's model number, such as "MC603".
        /// </summary>
        public string ModelNumber
        {
            get { return GetInfo("ModelNumber"); }
        }

        /// <summary>
        /// Gets the device's colour, such as "white".
        /// </summary>
        public string DeviceColor
        {
            get { return GetInfo("DeviceColor"); }
        }

        /// <summary>
        /// Runs the call on the device's thread and returns its result.
        /// </summary>
        public TResult ExecuteMethodOnDeviceThread<TResult, T1>(Func<T1, TResult> method, T1 arg1)
        {
            return RunLocked(() => method(arg1));
        }

        /// <summary>
        /// Runs the call on the device's thread and returns its result.
        /// </summary>
        public TResult ExecuteMethodOnDeviceThread<TResult, T1, T2>(Func<T1, T2, TResult> method, T1 arg1, T2 arg2)
        {
            return RunLocked(() => method(arg1, arg2));
        }

        /// <summary>
        /// Runs the call holding the device's lock, so that no other call talks to the device meanwhile.
        /// </summary>
        public T RunLocked<T>(Func<T> method)
        {
            lock (_SyncRoot)
            {
                return method();
            }
        }

        /// <summary>
        /// Gets one entry for each app installed on the device, keyed by its bundle id.
        /// </summary>
        public Dictionary<string, SaveEntry> GetSaveEntries()
        {
            Dictionary<string, SaveEntry> entries = new Dictionary<string, SaveEntry>();
            string applications = Path.Combine(_Folder, "Applications");
            if (Directory.Exists(applications))
            {
                foreach (string folder in Directory.GetDirectories(applications))
                {
                    SaveEntry entry = new SaveEntry(folder);
                    entries[entry.FileName] = entry;
                }
            }

            return entries;
        }

        /// <summary>
        /// Gets a file service that was opened and kept; null when there is none.
        /// </summary>
        /// <param name="name">"com.apple.afc" for the media area, or an app's bundle id for the app's own files.</param>
        public ISaveArchive GetArchive(string name)
        {
            lock (_Archives)
            {
                ISaveArchive archive;
                return _Archives.TryGetValue(name, out archive) ? archive : null;
            }
        }

        /// <summary>
        /// Opens a file service of the device.
        /// </summary>
        /// <param name="name">"com.apple.afc" for the media area, or an app's bundle id for the app's own files.</param>
        /// <param name="keepOpen">Whether the connection keeps it for <see cref="GetArchive"/>.</param>
        /// <returns>false when the device has no such service.</returns>
        public bool OpenArchive(string name, bool keepOpen)
        {
            string root = name == MediaService ? Path.Combine(_Folder, "Media") : Path.Combine(_Folder, "Applications", name);
            if (!Directory.Exists(root))
            {
                return false;
            }

            if (keepOpen)
            {
                lock (_Archives)
                {
                    _Archives[name] = new FolderArchive(root);
                }
            }

            return true;
        }

        private string GetInfo(string key)
        {
            string value;
            return _Info.TryGetValue(key, out value) ? value : null;
        }
    }
}
