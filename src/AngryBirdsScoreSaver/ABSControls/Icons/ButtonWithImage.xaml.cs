using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for ButtonWithImage.xaml
    /// </summary>
    public partial class ButtonWithImage : Button
    {
        public ButtonWithImage()
        {
            // Loads the button's markup from ButtonWithImage.xaml; without it the content isn't
            // built.
            InitializeComponent();
        }
    }
}
