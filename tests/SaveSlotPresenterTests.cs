/*
 * Tests that overwriting a backup from the save screen replaces its files with the device's
 * current documents, and that a failed overwrite leaves the old backup as it was. Each test makes
 * a fake device, backs up its scores as "Keep" through BackUpAndShowTheSlot, then runs the slot's
 * overwrite command. Before asserting, each test polls with WaitFor until a value the command sets
 * has changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using App.Core;
using AngryBirdsScoreSaver.Presenters;
using Xunit;

namespace AngryBirdsScoreSaver.Tests
{
    public class SaveSlotPresenterTests
    {
        private const string Game = "com.rovio.angrybirdsrio";

        [Fact]
        public void Overwrite_ReplacesTheExistingBackupWithTheDevicesData()
        {
            TestDevice device = new TestDevice(Game);
            DevicePresenter devicePresenter;
            SaveSlotPresenter slot = BackUpAndShowTheSlot(device, out devicePresenter);
            device.WriteDocument(Game, "highscores.lua", "better scores");

            // Taken before Execute, so the new Date must fall between this and the moment of the
            // assertion.
            DateTime before = DateTime.Now;
            slot.OverwriteCommand.Execute(null);

            // The command runs on its own thread; the slot's date is the last thing it sets.
            WaitFor(() => slot.Date >= before);

            Assert.Equal(States.SaveMenuComplete, devicePresenter.State);
            Assert.InRange(slot.Date, before, DateTime.Now);
            // Single fails on zero or two matches, so this proves the old backup was replaced
            // rather than a second one added.
            SaveFile replaced = SaveFileLocator.FetchSaves().Single(s => s.DeviceName == device.Udid);
            Assert.Equal("Keep", replaced.SaveName);
            Assert.Equal("better scores", File.ReadAllText(Path.Combine(replaced.Path, "highscores.lua")));
        }

        [Fact]
        public void Overwrite_ThatFails_KeepsTheExistingBackup()
        {
            TestDevice device = new TestDevice(Game);
            DevicePresenter devicePresenter;
            SaveSlotPresenter slot = BackUpAndShowTheSlot(device, out devicePresenter);
            // Removing the only score file from the device is what drives the overwrite into the
            // Fail state awaited below.
            File.Delete(Path.Combine(device.DocumentsOf(Game), "highscores.lua"));

            slot.OverwriteCommand.Execute(null);
            WaitFor(() => slot.CurrentState == SaveState.Fail);

            Assert.Equal(SaveState.Fail, slot.CurrentState);
            Assert.Equal("first scores", File.ReadAllText(Path.Combine(slot.AssociatedSaveData.Path, "highscores.lua")));
        }

        /// <summary>
        /// Backs up the game's scores as "Keep" and shows that backup on the save screen, as the program does.
        /// </summary>
        private static SaveSlotPresenter BackUpAndShowTheSlot(TestDevice device, out DevicePresenter devicePresenter)
        {
            device.WriteDocument(Game, "highscores.lua", "first scores");
            DeviceAppData game = device.FirstGame();
            // Stops the test here if the first backup fails, since both tests compare against it.
            Assert.True(game.LoadBackupAsync("Keep").Success);
            SaveFile existing = SaveFileLocator.FetchSaves().Single(s => s.DeviceName == device.Udid);

            devicePresenter = new DevicePresenter { CurrentGame = new AngryBirdGame(game) };
            SaveMenuPresenter savePresenter = new SaveMenuPresenter();
            SaveSlotPresenter slot = new SaveSlotPresenter { SaveName = existing.SaveName, AssociatedSaveData = existing };
            savePresenter.SaveCollection.Add(slot);
            // The slot's command reaches these through the shared PresenterHelper.Current, so they
            // must be set before Execute.
            PresenterHelper.Current.CurrentDevicePresenter = devicePresenter;
            PresenterHelper.Current.CurrentSavePresenter = savePresenter;
            return slot;
        }

        private static void WaitFor(Func<bool> done)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // Polls every 50 ms and gives up after 20 seconds without failing; the assertions that
            // follow then report what went wrong.
            while (!done() && waited.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(50);
            }
        }
    }
}
