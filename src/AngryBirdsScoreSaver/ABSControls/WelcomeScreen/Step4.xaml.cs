/*
 * Welcome-screen step whose browse button moves the main window one state ahead, with automatic
 * connect switching off, then opens an external page.
 */
using System.Windows;
using System.Windows.Controls;
using App.Core;
using AngryBirdsScoreSaver.ABSCommon;

namespace AngryBirdsScoreSaver.ABSControls.WelcomeScreen
{
    /// <summary>
    /// Interaction logic for Step4.xaml
    /// </summary>
    public partial class Step4 : UserControl
    {
        public Step4()
        {
            InitializeComponent();
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before State is incremented, so it is already false when the new
            // state is set.
            MainWindow.Current.AutoChangeStateToConnect = false;
            MainWindow.Current.State++;

            ExternalLinkOpener.Open("http://www.scores-site.example/ios/browse");
        }
    }
}
