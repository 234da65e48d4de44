using System;
using System.IO;
using AMDeviceLib;
using App.Core;

namespace AngryBirdsScoreSaver.Tests
{
    /// <summary>
    /// A stand-in device made in a temp folder, with HOME pointed at a temp folder for the backups.
    /// </summary>
    internal class TestDevice
    {
        /// <summary>
        /// Runs once per process, so every test shares this HOME; tests tell their backups apart by
        /// Udid.
        /// </summary>
        static TestDevice()
        {
            // Personal is HOME/Documents on Linux, and only once that folder is there.
            string home = Path.Combine(Path.GetTempPath(), "abs-tests-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            // Set before the first device exists, so no backup path is read from the real HOME.
            Environment.SetEnvironmentVariable("HOME", home);
        }

        public TestDevice(params string[] bundleIds)
        {
            // A fresh id per device keeps each test's device folder and backups apart.
            Udid = Guid.NewGuid().ToString("N");
            Folder = Path.Combine(Path.GetTempPath(), "abs-tests-device-" + Udid);
            Directory.CreateDirectory(Folder);
            // SaveFileIndexTests expects each record's UDID to equal the UniqueDeviceID written
            // here.
            File.WriteAllText(Path.Combine(Folder, "device.txt"), "UniqueDeviceID=" + Udid + "\nDeviceName=Test iPhone\n");
            foreach (string bundleId in bundleIds)
            {
                // Made even when no files are written, so an app with no data is still listed.
                Directory.CreateDirectory(DocumentsOf(bundleId));
            }

            Connection = new DeviceConnection(Folder);
        }

        public string Udid { get; private set; }

        public string Folder { get; private set; }

        public DeviceConnection Connection { get; private set; }

        public string DocumentsOf(string bundleId)
        {
            return Path.Combine(Folder, "Applications", bundleId, "Documents");
        }

        public void WriteDocument(string bundleId, string name, string text)
        {
            File.WriteAllText(Path.Combine(DocumentsOf(bundleId), name), text);
        }

        public string ReadDocument(string bundleId, string name)
        {
            return File.ReadAllText(Path.Combine(DocumentsOf(bundleId), name));
        }

        /// <summary>
        /// Finds the device's first game, as the program does at its start.
        /// </summary>
        public DeviceAppData FirstGame()
        {
            // Throws when no game is found; the tests give each device one game.
            return new SaveFileIndex(Connection).GetSaveRecords()[0];
        }
    }
}
