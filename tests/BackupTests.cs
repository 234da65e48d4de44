/*
 * Checks backing a game up from a device and putting files back, using the device folder that
 * TestDevice builds and the DeviceAppData it returns for the first game. LoadBackupAsync copies
 * the game's known data files into a new backup folder, sets LastSavePath to it and returns a
 * SaveResult, and SaveFileLocator.FetchSaves then lists that backup. ExportBackupAsync takes
 * either such a folder or one chosen file and writes it back into the app's Documents, returning
 * false for a missing file. The load tests save first and reuse LastSavePath, so they depend on a
 * successful save.
 */
using System;
using System.IO;
using System.Linq;
using App.Core;
using AngryBirdsScoreSaver.ABSCommon;
using Xunit;

namespace AngryBirdsScoreSaver.Tests
{
    public class BackupTests
    {
        /// <summary>
        /// Bundle id of the game most tests install; the Bad Piggies test uses its own.
        /// </summary>
        private const string Game = "com.rovio.angrybirds";

        [Fact]
        public void Save_CopiesTheGamesFilesIntoABackup_ThatFetchSavesListsWithItsNameVersionAndDate()
        {
            TestDevice device = new TestDevice(Game);
            device.WriteDocument(Game, "highscores.lua", "scores");
            device.WriteDocument(Game, "settings.lua", "settings");
            device.WriteDocument(Game, "notes.txt", "not game data");
            DeviceAppData game = device.FirstGame();
            // One second of slack below now; the backup's SaveDate must land between this and the
            // time read after the save.
            DateTime before = DateTime.Now.AddSeconds(-1);

            SaveResult result = game.LoadBackupAsync("Best_run");

            Assert.True(result.Success);
            // Saves are picked by DeviceName, which carries the device's UDID here; Single fails
            // the test if this device has no backup or more than one.
            SaveFile save = SaveFileLocator.FetchSaves().Single(s => s.DeviceName == device.Udid);
            Assert.Equal("Best_run", save.SaveName);
            Assert.Equal(ExistingVersions.AngryBirds, save.Version);
            Assert.InRange(save.SaveDate, before, DateTime.Now);
            Assert.Equal(game.LastSavePath, save.Path);
            // Only the two .lua game files are copied and notes.txt stays behind; names are sorted
            // so the check does not depend on the order the disk lists them.
            Assert.Equal(new[] { "highscores.lua", "settings.lua" }, Directory.GetFiles(save.Path).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("scores", File.ReadAllText(Path.Combine(save.Path, "highscores.lua")));
        }

        [Fact]
        public void Save_OfBadPiggies_TakesItsOwnFiles()
        {
            TestDevice device = new TestDevice("com.rovio.badpiggies");
            device.WriteDocument("com.rovio.badpiggies", "Progress.dat", "progress");
            device.WriteDocument("com.rovio.badpiggies", "Settings.xml", "<settings />");
            // A highscores.lua in Bad Piggies' Documents is not taken: its backup holds just
            // Progress.dat and Settings.xml.
            device.WriteDocument("com.rovio.badpiggies", "highscores.lua", "not Bad Piggies data");
            DeviceAppData game = device.FirstGame();

            Assert.True(game.LoadBackupAsync("Piggies").Success);

            Assert.Equal(new[] { "Progress.dat", "Settings.xml" }, Directory.GetFiles(game.LastSavePath).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void Save_OfAGameWithNoData_Fails()
        {
            // No documents are written for the app, so there is nothing to back up.
            TestDevice device = new TestDevice(Game);

            SaveResult result = device.FirstGame().LoadBackupAsync("Empty");

            Assert.False(result.Success);
            Assert.NotNull(result.Error);
        }

        [Fact]
        public void Save_UnderANameTheDiskRefuses_Fails_AndLeavesLastSavePathOffTheEarlierBackup()
        {
            TestDevice device = new TestDevice(Game);
            device.WriteDocument(Game, "highscores.lua", "scores");
            DeviceAppData game = device.FirstGame();
            Assert.True(game.LoadBackupAsync("Earlier").Success);
            string earlier = game.LastSavePath;

            // The folder's name is too long for the disk.
            SaveResult result = game.LoadBackupAsync(new string('x', 300));

            // The save screen deletes LastSavePath when a save fails.
            Assert.False(result.Success);
            // Only inequality is checked, so LastSavePath may be null or any other value.
            Assert.NotEqual(earlier, game.LastSavePath);
        }

        [Fact]
        public void Load_PutsTheBackupsFilesBackOnTheDevice()
        {
            TestDevice device = new TestDevice(Game);
            device.WriteDocument(Game, "highscores.lua", "old scores");
            device.WriteDocument(Game, "Achievements.xml", "<old />");
            DeviceAppData game = device.FirstGame();
            Assert.True(game.LoadBackupAsync("Before").Success);
            device.WriteDocument(Game, "highscores.lua", "new scores");
            device.WriteDocument(Game, "Achievements.xml", "<new />");

            // Given the backup folder, HighscoreData still restores Achievements.xml as well as
            // highscores.lua: both go from the new contents back to the old ones.
            Assert.True(game.ExportBackupAsync(game.LastSavePath, SaveOptions.HighscoreData));

            Assert.Equal("old scores", device.ReadDocument(Game, "highscores.lua"));
            Assert.Equal("<old />", device.ReadDocument(Game, "Achievements.xml"));
        }

        [Fact]
        public void ManualLoad_WritesAChosenFileAsTheHighscoreOrTheSettingsFile()
        {
            TestDevice device = new TestDevice(Game);
            device.WriteDocument(Game, "highscores.lua", "device scores");
            device.WriteDocument(Game, "settings.lua", "device settings");
            DeviceAppData game = device.FirstGame();
            // The chosen file sits in the device folder but outside any app's Documents.
            string chosen = Path.Combine(device.Folder, "chosen.lua");
            File.WriteAllText(chosen, "chosen");

            // With a single file, HighscoreData writes it as highscores.lua and leaves
            // settings.lua alone; SettingsData below does the reverse.
            Assert.True(game.ExportBackupAsync(chosen, SaveOptions.HighscoreData));
            Assert.Equal("chosen", device.ReadDocument(Game, "highscores.lua"));
            Assert.Equal("device settings", device.ReadDocument(Game, "settings.lua"));

            File.WriteAllText(chosen, "chosen settings");
            Assert.True(game.ExportBackupAsync(chosen, SaveOptions.SettingsData));
            Assert.Equal("chosen settings", device.ReadDocument(Game, "settings.lua"));
            Assert.Equal("chosen", device.ReadDocument(Game, "highscores.lua"));

            // A path that does not exist gives false rather than an exception.
            Assert.False(game.ExportBackupAsync(Path.Combine(device.Folder, "missing.lua"), SaveOptions.HighscoreData));
        }
    }
}
