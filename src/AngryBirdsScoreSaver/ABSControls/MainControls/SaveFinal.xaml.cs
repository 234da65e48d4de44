/*
 * Code-behind for a final save screen whose two buttons act on the shared current device
 * presenter.
 */
using System.Windows;
using System.Windows.Controls;
using AngryBirdsScoreSaver.Presenters;
using App.Core;

namespace AngryBirdsScoreSaver.ABSControls.MainControls
{
    /// <summary>
    /// Interaction logic for SaveFinal.xaml
    /// </summary>
    public partial class SaveFinal : UserControl
    {
        public SaveFinal()
        {
            InitializeComponent();
        }

        private void finishBtn_Click(object sender, RoutedEventArgs e)
        {
            // Setting State sends the device presenter back to the load/save menu.
            PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadSaveMenu;
        }

        private void showBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens the path of the current game's most recent save.
            ExternalLinkOpener.Open(PresenterHelper.Current.CurrentDevicePresenter.CurrentGame.AssociatedGame.LastSavePath);
        }
    }
}
