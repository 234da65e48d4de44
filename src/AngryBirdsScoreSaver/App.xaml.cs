using System.Windows;

namespace AngryBirdsScoreSaver
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Gets the running application, whose dispatcher runs the screens' work.
        /// </summary>
        public static App CurrentApp
        {
            // Application.Current is this App, so the cast holds.
            get { return (App)Current; }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Its constructor sets MainWindow.Current.
            new MainWindow().Show();
        }
    }
}
