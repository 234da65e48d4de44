/*
 * Lets the user pick a highscore file and, optionally, a settings file through file dialogs. The
 * chosen full paths are kept in private fields, while folder text and selection flags are exposed
 * as dependency properties for the XAML to bind. The load button starts a background thread
 * running OverwriteHighscore, which loads a backup into the current device presenter's game and
 * exports highscore data to the recorded highscore path, plus settings data when a settings path
 * was recorded. Because that work runs off the UI thread, IsFileSaving is changed through the
 * application dispatcher. On success the presenter state moves to LoadMenuComplete; otherwise
 * IsFileSaving is reset to false.
 */
#pragma warning disable CS1591

namespace AngryBirdsScoreSaver.ABSControls.MainControls
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using global::App.Core;
    using AngryBirdsScoreSaver.ABSControls.Icons;
    using AngryBirdsScoreSaver.ABSControls.SubControls;
    using AngryBirdsScoreSaver.Presenters;

    /// <summary>
    /// Interaction logic for ManualLoad.xaml.
    /// </summary>
    public partial class ManualLoad : UserControl
    {
        /// <summary>
        /// Full path of the chosen highscore file. It is written only by browseHighscoreBtn_Click
        /// and read on the background thread by OverwriteHighscore.
        /// </summary>
        private string pathToHighscore;
        /// <summary>
        /// Stays unset until a settings file is accepted, and OverwriteHighscore skips the settings
        /// export while it is null or empty.
        /// </summary>
        private string pathToSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualLoad" /> class.
        /// </summary>
        public ManualLoad()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Identifies the IsFileSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFileSelectedProperty =
            DependencyProperty.Register("IsFileSelected", typeof(bool), typeof(ManualLoad), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the IsSettingsFileSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSettingsFileSelectedProperty =
            DependencyProperty.Register("IsSettingsFileSelected", typeof(bool), typeof(ManualLoad), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the IsFileSaving dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFileSavingProperty =
            DependencyProperty.Register("IsFileSaving", typeof(bool), typeof(ManualLoad), new UIPropertyMetadata(false));

        /// <summary>
        /// Identifies the PathToHighscoreFolder dependency property.
        /// </summary>
        public static readonly DependencyProperty PathToHighscoreFolderProperty =
            DependencyProperty.Register("PathToHighscoreFolder", typeof(string), typeof(ManualLoad), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the PathToSettingsFolder dependency property.
        /// </summary>
        public static readonly DependencyProperty PathToSettingsFolderProperty =
            DependencyProperty.Register("PathToSettingsFolder", typeof(string), typeof(ManualLoad), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets a value indicating whether a file has been selected.
        /// </summary>
        public bool IsFileSelected
        {
            get { return (bool)this.GetValue(ManualLoad.IsFileSelectedProperty); }
            set { this.SetValue(ManualLoad.IsFileSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a settings file has been selected.
        /// </summary>
        public bool IsSettingsFileSelected
        {
            get { return (bool)this.GetValue(ManualLoad.IsSettingsFileSelectedProperty); }
            set { this.SetValue(ManualLoad.IsSettingsFileSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a file is being saved.
        /// </summary>
        public bool IsFileSaving
        {
            get { return (bool)this.GetValue(ManualLoad.IsFileSavingProperty); }
            set { this.SetValue(ManualLoad.IsFileSavingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path to the folder containing the selected highscore file.
        /// </summary>
        public string PathToHighscoreFolder
        {
            // Holds display text, "Current Folder: " followed by the directory, rather than a bare
            // folder path.
            get { return (string)this.GetValue(ManualLoad.PathToHighscoreFolderProperty); }
            set { this.SetValue(ManualLoad.PathToHighscoreFolderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path to the folder containing the selected settings file.
        /// </summary>
        public string PathToSettingsFolder
        {
            get { return (string)this.GetValue(ManualLoad.PathToSettingsFolderProperty); }
            set { this.SetValue(ManualLoad.PathToSettingsFolderProperty, value); }
        }

        /// <summary>
        /// Accepts a selection only when the chosen path ends with
        /// DevicePresenter.HighscoreFileName. Cancelling or picking another file leaves the
        /// previous path and flags unchanged. For example, choosing that file inside C:\Backup sets
        /// PathToHighscoreFolder to "Current Folder: C:\Backup".
        /// </summary>
        private void browseHighscoreBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.DefaultExt = ".dat";
            openFileDialog.Filter = DevicePresenter.FileFilter;
            openFileDialog.FileName = DevicePresenter.HighscoreFileName;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = openFileDialog.FileName;
                // EndsWith without a comparison argument is culture-sensitive and case-sensitive,
                // so a name that differs only in case is silently ignored.
                if (filename.EndsWith(DevicePresenter.HighscoreFileName))
                {
                    this.pathToHighscore = filename;
                    this.PathToHighscoreFolder = string.Format("Current Folder: {0}", Path.GetDirectoryName(this.pathToHighscore));
                    this.IsFileSelected = true;
                }
            }
        }

        /// <summary>
        /// Mirrors the highscore browse handler for the settings file, using
        /// DevicePresenter.SettingsFilter and SettingsFileName and setting IsSettingsFileSelected
        /// on acceptance.
        /// </summary>
        private void browseSettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.DefaultExt = ".dat";
            openFileDialog.Filter = DevicePresenter.SettingsFilter;
            openFileDialog.FileName = DevicePresenter.SettingsFileName;
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = openFileDialog.FileName;
                if (filename.EndsWith(DevicePresenter.SettingsFileName))
                {
                    this.pathToSettings = filename;
                    this.PathToSettingsFolder = string.Format("Current Folder: {0}", Path.GetDirectoryName(this.pathToSettings));
                    this.IsSettingsFileSelected = true;
                }
            }
        }

        /// <summary>
        /// Runs the load and export off the UI thread so the window stays responsive. IsBackground
        /// lets the process exit without waiting for the thread.
        /// </summary>
        private void loadBtn_Click(object sender, RoutedEventArgs e)
        {
            Thread thread = new Thread(new ThreadStart(this.OverwriteHighscore));
            thread.IsBackground = true;
            thread.Start();
        }

        private void OverwriteHighscore()
        {
            // Dependency properties must be set on the thread that owns the control, so the change
            // is queued on the UI dispatcher. BeginInvoke does not wait for it to run.
            App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.IsFileSaving = true));
            PresenterHelper.Current.CurrentDevicePresenter.CurrentGame.AssociatedGame.LoadBackupAsync("SAVE_DATA_PLACEHOLDER");
            // The highscore export result starts saveResult, and any later export can only lower
            // it to false.
            bool saveResult = PresenterHelper.Current.CurrentDevicePresenter.CurrentGame.AssociatedGame.ExportBackupAsync(this.pathToHighscore, SaveOptions.HighscoreData);
            if (!string.IsNullOrEmpty(this.pathToSettings))
            {
                // The non-short-circuit &= still runs the settings export when the highscore
                // export returned false, and saveResult stays false if either fails.
                saveResult &= PresenterHelper.Current.CurrentDevicePresenter.CurrentGame.AssociatedGame.ExportBackupAsync(this.pathToSettings, SaveOptions.SettingsData);
            }

            if (saveResult)
            {
                // Here the state is assigned from the background thread, and IsFileSaving is left
                // as it is on this path.
                PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadMenuComplete;
            }
            else
            {
                // Only a failed export clears the saving flag, again marshalled to the UI thread
                // through the dispatcher.
                App.CurrentApp.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => this.IsFileSaving = false));
            }
        }
    }
}
