using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for StarIcon.xaml
    /// </summary>
    public partial class StarIcon : UserControl
    {
        public StarIcon()
        {
            // Builds the visual tree declared in the XAML file; without it the star renders empty.
            InitializeComponent();
        }
    }
}
