#pragma warning disable CS1591

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for BirdsScoreLogo.xaml.
    /// </summary>
    public partial class BirdsScoreLogo : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BirdsScoreLogo"/> class.
        /// </summary>
        public BirdsScoreLogo()
        {
            // Loads the content defined in BirdsScoreLogo.xaml; without this call the control
            // renders empty.
            this.InitializeComponent();
        }
    }
}
