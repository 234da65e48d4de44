using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.WelcomeScreen
{
    /// <summary>
    /// Interaction logic for Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        public Step2()
        {
            // Builds the visual tree declared in the XAML file; without it this step shows
            // nothing.
            InitializeComponent();
        }
    }
}
