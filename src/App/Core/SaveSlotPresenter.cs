using System;
using System.Linq;
using System.Windows.Input;
using System.Threading;
using Common.UI.Presenters;
using AngryBirdsScoreSaver.ABSCommon;
using AngryBirdsScoreSaver.Presenters;

namespace App.Core
{
    /// <summary>
    /// Presenter to handle the transfer of save data to and from the configured device.
    /// </summary>
    public class SaveSlotPresenter : PropertyChangedClass
    {
        private string _SaveName = string.Empty;
        private string _DeviceName = string.Empty;
        /// <summary>
        /// This equals DateTime.MinValue until a save sets the date.
        /// </summary>
        private DateTime _Date = new DateTime(1, 1, 1);
        private SaveErrorInfo _SaveError;
        private SaveState _CurrentState;
        private ICommand _SaveCommand;
        private ICommand _OverwriteCommand;
        private ICommand _LoadCommand;
        private SaveFile _AssociatedSaveData;

        /// <summary>
        /// Initializes the <see cref="SaveSlotPresenter"/> instance.
        /// </summary>
        public SaveSlotPresenter()
        {
            // Each command ignores its parameter and starts its work on a new thread, so the
            // device transfer doesn't hold the UI thread.
            _SaveCommand = new DelegateCommand((o) => DoSave(o));
            _OverwriteCommand = new DelegateCommand((o) => DoOverwrite(o));
            _LoadCommand = new DelegateCommand((o) => DoLoad(o));
        }

        /// <summary>
        /// Gets or sets the save data associated with this presenter.
        /// </summary>
        public SaveFile AssociatedSaveData
        {
            get { return _AssociatedSaveData; }
            set { _AssociatedSaveData = value; }
        }

        /// <summary>
        /// Gets or sets the name of the save.
        /// </summary>
        /// <value>The name of the save.</value>
        public string SaveName
        {
            get { return _SaveName; }
            set
            {
                if (_SaveName != value)
                {
                    _SaveName = value;
                    OnPropertyChanged("SaveName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string DeviceName
        {
            get { return _DeviceName; }
            set
            {
                if (_DeviceName != value)
                {
                    _DeviceName = value;
                    OnPropertyChanged("DeviceName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the save error.
        /// </summary>
        /// <value>The save error.</value>
        public SaveErrorInfo SaveError
        {
            get { return _SaveError; }
            set
            {
                if (_SaveError != value)
                {
                    _SaveError = value;
                    OnPropertyChanged("SaveError");
                }
            }
        }

        /// <summary>
        /// Gets or sets the current state.
        /// </summary>
        /// <value>The current state.</value>
        public SaveState CurrentState
        {
            get { return _CurrentState; }
            set
            {
                if (_CurrentState != value)
                {
                    _CurrentState = value;
                    OnPropertyChanged("CurrentState");
                }
            }
        }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date
        {
            get { return _Date; }
            set
            {
                if (_Date != value)
                {
                    _Date = value;
                    OnPropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        /// <value>The save command.</value>
        public ICommand SaveCommand
        {
            get { return _SaveCommand; }
        }

        /// <summary>
        /// Gets the overwrite command.
        /// </summary>
        /// <value>The overwrite command.</value>
        public ICommand OverwriteCommand
        {
            get { return _OverwriteCommand; }
        }

        /// <summary>
        /// Gets the load command.
        /// </summary>
        /// <value>The load command.</value>
        public ICommand LoadCommand
        {
            get { return _LoadCommand; }
        }

        /// <summary>
        /// Runs the command for user initialized save requests.
        /// </summary>
        /// <param name="o">The parameter associated with the request. Not used.</param>
        private void DoSave(object o)
        {
            new Thread(new ThreadStart(DoSaveEx)).Start();
        }

        /// <summary>
        /// Runs the command for user initialized save overwrite requests.
        /// </summary>
        /// <param name="o">The parameter associated with the request. Not used.</param>
        private void DoOverwrite(object o)
        {
            new Thread(new ThreadStart(DoOverwriteEx)).Start();
        }

        /// <summary>
        /// Runs the command for user initialized save load requests.
        /// </summary>
        /// <param name="o">The parameter associated with the request. Not used.</param>
        private void DoLoad(object o)
        {
            new Thread(new ThreadStart(DoLoadEx)).Start();
        }

        /// <summary>
        /// Executes the command to save the game.
        /// </summary>
        private void DoSaveEx()
        {
            CurrentState = SaveState.Saving;
            AngryBirdGame game = PresenterHelper.Current.CurrentDevicePresenter.CurrentGame;
            // The call returns its SaveResult directly, so this worker thread waits for the whole
            // backup.
            SaveResult result = game.AssociatedGame.LoadBackupAsync(SaveName);

            if (result.Success)
            {
                PresenterHelper.Current.CurrentDevicePresenter.State = States.SaveMenuComplete;
                // The new slot is added through the application's dispatcher rather than from this
                // worker thread. SaveName is read when the action runs, not when it is posted.
                AngryBirdsScoreSaver.App.CurrentApp.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() => 
                    {
                        PresenterHelper.Current.CurrentSavePresenter.SaveCollection.Add(
                            new SaveSlotPresenter()
                            {
                                Date = DateTime.Now,
                                DeviceName = PresenterHelper.Current.CurrentDevicePresenter.DeviceName,
                                SaveName = SaveName
                            });
                    }));
            }
            else
            {
                CurrentState = SaveState.Fail;
                SaveError = result.Error;
                // The folder of the failed backup is removed. A null path does nothing.
                SaveFileLocator.Delete(game.AssociatedGame.LastSavePath);
            }
        }

        /// <summary>
        /// Executes the command to overwrite the game.
        /// </summary>
        private void DoOverwriteEx()
        {
            CurrentState = SaveState.Saving;

            AngryBirdGame game = PresenterHelper.Current.CurrentDevicePresenter.CurrentGame;
            SaveResult result = game.AssociatedGame.LoadBackupAsync(SaveName);

            if (result.Success)
            {
                // The old folder is removed only after the new backup succeeded, so a failed
                // overwrite keeps it.
                SaveFileLocator.Delete(AssociatedSaveData.Path);
                PresenterHelper.Current.CurrentDevicePresenter.State = States.SaveMenuComplete;
                // The slot is matched by name, and the first one with this SaveName gets the new
                // date. When none matches, the list is left as it is.
                SaveSlotPresenter originalSave = PresenterHelper.Current.CurrentSavePresenter.SaveCollection.Find((o) => o.SaveName == SaveName);

                if (originalSave != null)
                    originalSave.Date = DateTime.Now;
            }
            else
            {
                CurrentState = SaveState.Fail;
                SaveError = result.Error;
            }
        }

        /// <summary>
        /// Executes the command to load the game.
        /// </summary>
        private void DoLoadEx()
        {
            CurrentState = SaveState.Loading;
            AngryBirdGame game = PresenterHelper.Current.CurrentDevicePresenter.CurrentGame;

            // Bad Piggies needs the user's confirmation first. Cancel counts as a failure, and
            // nothing is written.
            if (game.Version == ExistingVersions.BadPiggies)
            {
                if (System.Windows.MessageBox.Show("BadPiggies currently uses experimental loading method." +
                    "\nIf you load it too often, it will crash (probably)." +
                    "\nThe backup will reflect your last game as well." +
                    "\nDo you want to ignore the warning and load the data?",
                    "Are you sure?", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Asterisk)
                    == System.Windows.MessageBoxResult.OK)
                {
                    if (game.AssociatedGame.ExportBackupAsync(AssociatedSaveData.Path, SaveOptions.HighscoreData))
                        PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadMenuComplete;
                    else
                        CurrentState = SaveState.Fail;
                }
                else
                    CurrentState = SaveState.Fail;
            }
            else
            {
                // This is the same export as the confirmed Bad Piggies branch. Both always write
                // the chosen backup as HighscoreData.
                if (game.AssociatedGame.ExportBackupAsync(AssociatedSaveData.Path, SaveOptions.HighscoreData))
                    PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadMenuComplete;
                else
                    CurrentState = SaveState.Fail;
            }
        }
    }
}
