// Stand-in for AMDeviceLib, the library that talks to a connected iPhone or iPad: only the members Birds' Score calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace AMDeviceLib
{
    /// <summary>
    /// A file service of the device: paths are relative to the area it serves, with '/' between names.
    /// </summary>
    public interface ISaveArchive
    {
        /// <summary>
        /// Lists the names in a folder of the device; empty when there is no such folder.
        /// </summary>
        List<string> ListDirectory(string path);

        /// <summary>
        /// Copies a file of the device into the target stream.
        /// </summary>
        /// <param name="devicePath">The file on the device.</param>
        /// <param name="target">Where the bytes go.</param>
        /// <param name="bufferSize">How many bytes are copied at a time.</param>
        /// <param name="closeTarget">Whether the target is closed when done.</param>
        /// <param name="progress">Called with the count of bytes copied so far, or null.</param>
        /// <returns>false when there is no such file.</returns>
        bool CopyFromDevice(string devicePath, Stream target, int bufferSize, bool closeTarget, Action<long> progress);

        /// <summary>
        /// Writes the source stream as a file of the device, replacing any file of that name.
        /// </summary>
        /// <returns>false when the file's folder is missing on the device.</returns>
        bool CopyToDevice(Stream source, string devicePath);

        /// <summary>
        /// Deletes a file of the device.
        /// </summary>
        /// <returns>false when there is no such file.</returns>
        bool DeleteFile(string devicePath);
    }
}
