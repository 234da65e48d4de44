/*
 * Finds save files on a connected device and watches a set of archive directories for new ones.
 * BeginLoad opens an archive on the connection and picks directories whose names contain a
 * resource-string marker. It snapshots their files and starts a thread that polls them once per
 * second. When the file count changes, polling stops and the first unseen file is copied to a
 * local file. GetSaveRecords filters the connection's save entries by name markers and builds one
 * record for each match, with a version inferred from the name and a DPI-scaled, per-instance
 * cached thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using AngryBirdsScoreSaver.ABSCommon;
using System.IO;
using AMDeviceLib;
using Common.WinInterop;

namespace App.Core
{
    public class SaveFileIndex
    {
        /// <summary>
        /// Used only by the instance methods. The watcher part of the class is static and works
        /// from the archive field alone.
        /// </summary>
        private DeviceConnection connection;
        /// <summary>
        /// Shared by BeginLoad and the watch thread. Each BeginLoad call replaces it.
        /// </summary>
        private static ISaveArchive archive = null;
        private static ParameterizedThreadStart watchThreadStart;
        private static List<string> watchedDirectories = new List<string>();
        /// <summary>
        /// Cleared by the watch thread after it detects a change. Nothing in this class sets it
        /// back to true, so any later watch thread returns without polling.
        /// </summary>
        private static bool keepWatching = true;

        /// <summary>
        /// Thumbnail bytes keyed by save file name. Only successful resizes are stored, so failures
        /// are retried on the next call.
        /// </summary>
        private Dictionary<string, byte[]> thumbnailCache = new Dictionary<string, byte[]>();

        public SaveFileIndex(DeviceConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// If the archive is not available yet, it is opened and fetched again. Without an archive
        /// nothing is listed and no watcher starts.
        /// </summary>
        public static void BeginLoad(DeviceConnection connection)
        {
            archive = connection.GetArchive(ResourceLocator.GetString(974));

            if (archive == null)
            {
                if (connection.OpenArchive(ResourceLocator.GetString(974), true))
                {
                    archive = connection.GetArchive(ResourceLocator.GetString(974));
                }
            }

            if (archive != null)
            {
                List<string> entries = archive.ListDirectory(ResourceLocator.GetString(1001));
                List<string> saveDirectories = new List<string>();

                // The lowercased entry name is searched for the marker string as-is, so only
                // lowercase text in that marker can match.
                foreach (string entry in entries)
                {
                    if (entry.ToLower().IndexOf(ResourceLocator.GetString(1010)) > -1)
                    {
                        saveDirectories.Add(ResourceLocator.GetString(1021) + entry);
                    }
                }

                // Replaces the shared list read by the watch thread on each poll.
                watchedDirectories = saveDirectories;

                List<string> knownFiles = new List<string>();

                foreach (string directory in saveDirectories)
                {
                    knownFiles.AddRange(archive.ListDirectory(directory));
                }

                if (watchThreadStart == null)
                {
                    watchThreadStart = new ParameterizedThreadStart(WatchLoop);
                }

                // The snapshot of known files is the thread's state. The thread is a foreground
                // thread by default, so it keeps the process alive until the loop ends.
                new Thread(watchThreadStart).Start(knownFiles);
            }
        }

        /// <summary>
        /// Detects changes by file count only. For example, 5 known files and 6 current ones leave
        /// 1 name after removing the known ones. A rename that keeps the count is not seen.
        /// </summary>
        private static void CheckForNewFiles(List<string> knownFiles)
        {
            List<string> currentFiles = new List<string>();

            foreach (string directory in watchedDirectories)
            {
                currentFiles.AddRange(archive.ListDirectory(directory));
            }

            if (knownFiles.Count != currentFiles.Count)
            {
                // Watching stops on any count change, even when files were only removed and
                // nothing is copied.
                keepWatching = false;

                foreach (string file in knownFiles)
                {
                    // Remove deletes one occurrence per known name, so a name listed in two
                    // directories is cancelled once for each time it is known.
                    currentFiles.Remove(file);
                }

                if (currentFiles.Count > 0)
                {
                    string sourcePath = ResourceLocator.GetString(1032) + currentFiles[0];
                    // FileMode.Create overwrites any existing file at the target path. Only the
                    // first new file is copied.
                    FileStream target = new FileStream(ResourceLocator.GetString(1061), FileMode.Create);
                    archive.CopyFromDevice(sourcePath, target, 4096, false, null);
                    target.Close();
                }
            }
        }

        /// <summary>
        /// Hands LoadSaveRecords to the connection's RunLocked and returns the list it produces.
        /// </summary>
        public List<DeviceAppData> GetSaveRecords()
        {
            return connection.RunLocked<List<DeviceAppData>>(LoadSaveRecords);
        }

        private List<DeviceAppData> LoadSaveRecords()
        {
            DebugLog.Trace(ResourceLocator.GetString(1108));
            List<DeviceAppData> records = new List<DeviceAppData>();
            Dictionary<string, SaveEntry> entries = connection.GetSaveEntries();

            foreach (KeyValuePair<string, SaveEntry> entry in entries)
            {
                // Keeps an entry only if its name contains either the general save marker or the
                // marker used for BadPiggies.
                if (!HasSaveMarker(entry.Key) && !IsBadPiggiesFile(entry.Key))
                {
                    continue;
                }

                byte[] thumbnail = GetThumbnail(entry.Value);

                // The record uses the entry's FileName, while version detection and tracing use
                // the dictionary key.
                records.Add(new DeviceAppData(entry.Value.FileName, GetVersion(entry.Key), thumbnail, connection.DeviceId, connection));
                DebugLog.Trace(entry.Key);
            }
            return records;
        }

        private bool HasSaveMarker(string fileName)
        {
            if (fileName.ToLower().IndexOf(ResourceLocator.GetString(1161)) > -1)
            {
                return true;
            }
            return false;
        }

        private bool IsBadPiggiesFile(string fileName)
        {
            if (fileName.ToLower().IndexOf(ResourceLocator.GetString(1182)) > -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. A name that matches several
        /// markers takes the earliest branch, so reordering them changes results.
        /// </summary>
        private ExistingVersions GetVersion(string fileName)
        {
            string lowerName = fileName.ToLower();

            if (lowerName.IndexOf(ResourceLocator.GetString(1203)) > -1)
            {
                return ExistingVersions.AngryBirdsStarWars;
            }
            if (lowerName.IndexOf(ResourceLocator.GetString(1182)) > -1)
            {
                return ExistingVersions.BadPiggies;
            }
            // The same marker (1227) marks the free variant of Rio, of Space and of the base game.
            if (lowerName.IndexOf(ResourceLocator.GetString(1220)) > -1)
            {
                if (lowerName.IndexOf(ResourceLocator.GetString(1227)) > -1)
                {
                    return ExistingVersions.AngryBirdsRioFree;
                }
                else
                {
                    return ExistingVersions.AngryBirdsRio;
                }	
            }
            if (lowerName.IndexOf(ResourceLocator.GetString(1236)) > -1)
            {
                if (lowerName.IndexOf(ResourceLocator.GetString(1227)) > -1)
                {
                    return ExistingVersions.AngryBirdsSpaceFree;
                }
                else
                {
                    return ExistingVersions.AngryBirdsSpace;
                }
            }
            // Either of two markers means Seasons. Inside it, marker 1281 chooses the free
            // variant, while for the base game the same marker means Lite.
            if (lowerName.IndexOf(ResourceLocator.GetString(1247)) > -1
                || lowerName.IndexOf(ResourceLocator.GetString(1262)) > -1)
            {
                if (lowerName.IndexOf(ResourceLocator.GetString(1281)) > -1)
                {
                    return ExistingVersions.AngryBirdsSeasonsFree;
                }
                else
                {
                    return ExistingVersions.AngryBirdsSeasons;
                }	
            }

            if (lowerName.IndexOf(ResourceLocator.GetString(1227)) > -1)
            {
                return ExistingVersions.AngryBirdsFree;
            }
            if (lowerName.IndexOf(ResourceLocator.GetString(1281)) > -1)
            {
                return ExistingVersions.AngryBirdsLite;
            }
            else
            {
                return ExistingVersions.AngryBirds;
            }
        }

        /// <summary>
        /// Returns cached bytes when present, otherwise reads and resizes the entry's image. Any
        /// exception, including one from a null entry, yields null.
        /// </summary>
        private byte[] GetThumbnail(SaveEntry saveEntry)
        {
            // The cache dictionary is its own lock, so concurrent callers on one instance do not
            // corrupt it.
            lock (thumbnailCache)
            {
                byte[] thumbnail;

                if (saveEntry != null)
                {
                    if (thumbnailCache.TryGetValue(saveEntry.FileName, out thumbnail))
                    {
                        return thumbnail;
                    }
                }
                try
                {
                    
                byte[] data = saveEntry.ReadData();
                MemoryStream dataStream = new MemoryStream(data);
                int dpi = DisplayMetrics.GetPrimary().DpiX;

                if (data != null)
                {
                    // The square side is 50 pixels scaled from 96 DPI. For example, at 144 DPI the
                    // side is 50 × 144 / 96 = 75.
                    using (MemoryStream resized = ImageResizer.ResizeToSquare(dataStream, (int)(50D * dpi / 96D), (int)(50D * dpi / 96D)))
                    {
                        if (resized != null)
                        {
                            thumbnail = resized.ToArray();
                            thumbnailCache[saveEntry.FileName] = thumbnail;
                            return thumbnail;
                        }
                    }
                }
                }
                catch
                {}
                return null;
            }
        }

        /// <summary>
        /// Polls once per second until a change has been detected.
        /// </summary>
        private static void WatchLoop(object state)
        {
            while (keepWatching)
            {
                CheckForNewFiles((List<string>)state);
                Thread.Sleep(1000);
            }
        }
    }
}
