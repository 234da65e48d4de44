// Stand-in for AMDeviceLib, the library that talks to a connected iPhone or iPad: only the members Birds' Score calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace AMDeviceLib
{
    /// <summary>
    /// A file service of the stand-in device, served from a folder on disk.
    /// </summary>
    internal class FolderArchive : ISaveArchive
    {
        private readonly string _Root;

        /// <summary>
        /// Initializes the <see cref="FolderArchive"/> instance.
        /// </summary>
        /// <param name="root">The folder that holds the area the service serves.</param>
        public FolderArchive(string root)
        {
            _Root = root;
        }

        public List<string> ListDirectory(string path)
        {
            List<string> names = new List<string>();
            string folder = ToLocalPath(path);
            if (Directory.Exists(folder))
            {
                foreach (string entry in Directory.GetFileSystemEntries(folder))
                {
                    names.Add(Path.GetFileName(entry));
                }
            }

            return names;
        }

        public bool CopyFromDevice(string devicePath, Stream target, int bufferSize, bool closeTarget, Action<long> progress)
        {
            string file = ToLocalPath(devicePath);
            if (!File.Exists(file))
            {
                return false;
            }

            using (FileStream source = File.OpenRead(file))
            {
                byte[] buffer = new byte[bufferSize];
                long copied = 0;
                int read;
                while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    target.Write(buffer, 0, read);
                    copied += read;
                    if (progress != null)
                    {
                        progress(copied);
                    }
                }
            }

            if (closeTarget)
            {
                target.Close();
            }

            return true;
        }

        public bool CopyToDevice(Stream source, string devicePath)
        {
            string file = ToLocalPath(devicePath);
            if (!Directory.Exists(Path.GetDirectoryName(file)))
            {
                return false;
            }

            using (FileStream target = new FileStream(file, FileMode.Create))
            {
                source.CopyTo(target);
            }

            return true;
        }

        public bool DeleteFile(string devicePath)
        {
            string file = ToLocalPath(devicePath);
            if (!File.Exists(file))
            {
                return false;
            }

            File.Delete(file);
            return true;
        }

        private string ToLocalPath(string devicePath)
        {
            return Path.Combine(_Root, devicePath.Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
