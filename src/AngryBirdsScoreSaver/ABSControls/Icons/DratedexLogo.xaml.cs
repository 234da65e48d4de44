using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for DratedexLogo.xaml
    /// </summary>
    public partial class DratedexLogo : UserControl
    {
        public DratedexLogo()
        {
            // Builds the logo's visual tree from its XAML.
            InitializeComponent();
        }
    }
}
