using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for IpadIcon.xaml
    /// </summary>
    public partial class IPadIcon : UserControl
    {
        public IPadIcon()
        {
            // Builds the visual tree declared in the XAML file; without it the icon renders empty.
            InitializeComponent();
        }
    }
}
