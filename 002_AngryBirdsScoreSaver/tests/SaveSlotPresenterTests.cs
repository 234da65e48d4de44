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
            device.WriteDocument(Game, "highscores.lua", "first scores");
            DeviceAppData game = device.FirstGame();
            Assert.True(game.LoadBackupAsync("Keep").Success);
            SaveFile existing = SaveFileLocator.FetchSaves().Single(s => s.DeviceName == device.Udid);
            device.WriteDocument(Game, "highscores.lua", "better scores");

            DevicePresenter devicePresenter = new DevicePresenter { CurrentGame = new AngryBirdGame(game) };
            SaveMenuPresenter savePresenter = new SaveMenuPresenter();
            SaveSlotPresenter slot = new SaveSlotPresenter { SaveName = existing.SaveName, AssociatedSaveData = existing };
            savePresenter.SaveCollection.Add(slot);
            PresenterHelper.Current.CurrentDevicePresenter = devicePresenter;
            PresenterHelper.Current.CurrentSavePresenter = savePresenter;

            DateTime before = DateTime.Now;
            slot.OverwriteCommand.Execute(null);

            // The command runs on its own thread; the slot's date is the last thing it sets.
            Stopwatch waited = Stopwatch.StartNew();
            while (slot.Date < before && waited.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(50);
            }

            Assert.Equal(States.SaveMenuComplete, devicePresenter.State);
            Assert.InRange(slot.Date, before, DateTime.Now);
            SaveFile replaced = SaveFileLocator.FetchSaves().Single(s => s.DeviceName == device.Udid);
            Assert.Equal("Keep", replaced.SaveName);
            Assert.Equal("better scores", File.ReadAllText(Path.Combine(replaced.Path, "highscores.lua")));
        }
    }
}
