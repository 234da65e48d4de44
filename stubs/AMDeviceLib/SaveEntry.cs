// Stand-in for AMDeviceLib, the library that talks to a connected iPhone or iPad: only the members Birds' Score calls.
using System.IO;

namespace AMDeviceLib
{
    /// <summary>
    /// An app installed on the device.
    /// </summary>
    public class SaveEntry
    {
        /// <summary>
        /// The file of the app's icon in its folder on the stand-in device.
        /// </summary>
        public const string IconFile = "icon.png";

        private readonly string _Folder;

        /// <summary>
        /// Initializes the <see cref="SaveEntry"/> instance.
        /// </summary>
        /// <param name="folder">The app's folder on the stand-in device, named after its bundle id.</param>
        public SaveEntry(string folder)
        {
            _Folder = folder;
        }

        /// <summary>
        /// Gets the app's bundle id.
        /// </summary>
        public string FileName
        {
            get { return Path.GetFileName(_Folder); }
        }

        /// <summary>
        /// Reads the app's icon; null when it has none.
        /// </summary>
        public byte[] ReadData()
        {
            string icon = Path.Combine(_Folder, IconFile);
            return File.Exists(icon) ? File.ReadAllBytes(icon) : null;
        }
    }
}
