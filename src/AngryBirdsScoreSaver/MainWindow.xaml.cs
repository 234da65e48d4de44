/*
 * Steps the main window through its intro, search, no-device and device pages, showing one child
 * of the pages panel at a time. Once the intro animation completes, the device search is queued on
 * the dispatcher. A found device becomes a DevicePresenter, which is stored in PresenterHelper's
 * shared state and bound to the device page. Later changes to the presenter's State are sent back
 * to the dispatcher, where ShowScreen swaps in the control for that screen. Clicking a game loads
 * its saves and moves the state forward, which changes the screen again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AMDeviceLib;
using AngryBirdsScoreSaver.ABSControls.MainControls;
using AngryBirdsScoreSaver.Presenters;
using App.Core;

namespace AngryBirdsScoreSaver
{
    /// <summary>
    /// The pages of the main window, in the order they are shown.
    /// </summary>
    public enum MainWindowState
    {
        /// <summary>The intro animation (Step1).</summary>
        Intro,

        /// <summary>Looking for the device (Step2).</summary>
        Searching,

        /// <summary>No device was found (Step4).</summary>
        NoDevice,

        /// <summary>The device and its screens.</summary>
        Device
    }

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing field of State; only the setter changes which page is visible.
        /// </summary>
        private MainWindowState state;

        public MainWindow()
        {
            InitializeComponent();
            Current = this;
            // On by default, so the device page opens as soon as a device is found.
            AutoChangeStateToConnect = true;
        }

        /// <summary>
        /// Gets the main window.
        /// </summary>
        public static MainWindow Current { get; private set; }

        /// <summary>
        /// Gets or sets whether the device's page is shown as soon as the device is found.
        /// </summary>
        public bool AutoChangeStateToConnect { get; set; }

        /// <summary>
        /// Gets or sets the page shown.
        /// </summary>
        public MainWindowState State
        {
            get { return state; }
            set
            {
                state = value;
                // The children of pages must be in the same order as MainWindowState. For example,
                // Device (3) shows child 3 and collapses children 0 to 2.
                for (int i = 0; i < pages.Children.Count; i++)
                {
                    pages.Children[i].Visibility = i == (int)value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The search starts only after this animation completes, in step1_AnimationComplete.
            step1.BeginCustomAnimation();
        }

        private void step1_AnimationComplete(object sender, EventArgs e)
        {
            State = MainWindowState.Searching;
            // Background priority lets the Searching page render before FindDevice runs on the UI
            // thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(FindDevice));
        }

        private void FindDevice()
        {
            DeviceConnection connection = DeviceConnection.FindConnected();
            // No device: show the NoDevice page and leave the shared presenters as they were.
            if (connection == null)
            {
                State = MainWindowState.NoDevice;
                return;
            }

            DevicePresenter device = new DevicePresenter();
            device.UDID = connection.DeviceUniqueIdentifier;
            device.DeviceName = connection.DeviceName;
            device.DeviceType = DevicePresenter.ResolveDeviceKind(connection.ProductType, connection.ModelNumber, connection.DeviceColor);
            // Each save record found on the device becomes one entry in the game list.
            foreach (DeviceAppData record in new SaveFileIndex(connection).GetSaveRecords())
            {
                device.AngryBirdsGames.GameCollection.Add(new AngryBirdGame(record));
            }

            // The state is set before subscribing, so this first value does not queue a second
            // ShowScreen.
            device.State = States.LoadSaveMenu;
            device.PropertyChanged += device_PropertyChanged;
            // ShowScreen reads the presenter from PresenterHelper, so it must be stored there
            // before that call.
            PresenterHelper.Current.CurrentDevicePresenter = device;
            devicePage.DataContext = device;
            ShowScreen();

            // When this is off, the device page is filled in but stays hidden until State is set
            // elsewhere.
            if (AutoChangeStateToConnect)
            {
                State = MainWindowState.Device;
            }
        }

        private void device_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The commands set the state from their own threads.
            if (e.PropertyName == "State")
            {
                // ShowScreen reads device.State when it runs, so it shows the latest state, not
                // necessarily the one that raised this event.
                Dispatcher.BeginInvoke(new Action(ShowScreen));
            }
        }

        private void ShowScreen()
        {
            DevicePresenter device = PresenterHelper.Current.CurrentDevicePresenter;
            // Only the SaveMenuEnterName and LoadMenuSelectSave cases use this.
            SaveMenuPresenter saves = PresenterHelper.Current.CurrentSavePresenter;

            switch (device.State)
            {
                case States.LoadSaveMenu:
                    // A device with no games shows FirstScreen instead of the load/save choice.
                    screen.Content = device.AngryBirdsGames.GameCollection.Count == 0 ? new FirstScreen() : new LoadSavePanel();
                    break;
                case States.SaveMenuSelectGame:
                case States.LoadMenuSelectGame:
                    // Both select-game states share this list; game_Click tells them apart by the
                    // current state.
                    screen.Content = new ItemsControl { ItemsSource = device.AngryBirdsGames.GameCollection, ItemTemplate = (DataTemplate)FindResource("gameTemplate") };
                    break;
                case States.SaveMenuEnterName:
                    SaveDialogPanel savePanel = new SaveDialogPanel { DataContext = saves.NewSave };
                    savePanel.saveList.ItemsSource = saves.SaveCollection;
                    screen.Content = savePanel;
                    break;
                case States.LoadMenuSelectSave:
                    DockPanel loadPanel = new DockPanel();
                    ManualLoad manualLoad = new ManualLoad();
                    // ManualLoad is docked to the bottom and added first, so the ListView, added
                    // last, fills the rest of the panel.
                    DockPanel.SetDock(manualLoad, Dock.Bottom);
                    loadPanel.Children.Add(manualLoad);
                    loadPanel.Children.Add(new ListView { ItemsSource = saves.SaveCollection, ItemTemplate = (DataTemplate)FindResource("loadTemplate") });
                    screen.Content = loadPanel;
                    break;
                default:
                    // This covers SaveMenuComplete and LoadMenuComplete.
                    screen.Content = new SaveFinal();
                    break;
            }
        }

        private void game_Click(object sender, RoutedEventArgs e)
        {
            DevicePresenter device = PresenterHelper.Current.CurrentDevicePresenter;
            // The clicked element's DataContext is the AngryBirdGame bound by the item template.
            LoadSavePanel.LoadSaves((AngryBirdGame)((FrameworkElement)sender).DataContext);
            // Any state other than SaveMenuSelectGame, such as LoadMenuSelectGame, leads to
            // LoadMenuSelectSave.
            device.State = device.State == States.SaveMenuSelectGame ? States.SaveMenuEnterName : States.LoadMenuSelectSave;
        }
    }
}
