using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.MainControls
{
    /// <summary>
    /// Interaction logic for FirstScreen.xaml
    /// </summary>
    public partial class FirstScreen : UserControl
    {
        public FirstScreen()
        {
            // Loads the layout from FirstScreen.xaml; there is no code-behind logic.
            InitializeComponent();
        }
    }
}
