#pragma warning disable CS1591

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for IPhoneIcon.xaml.
    /// </summary>
    public partial class IPhoneIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IPhoneIcon"/> class.
        /// </summary>
        public IPhoneIcon()
        {
            // Builds the icon from IPhoneIcon.xaml; without this call the control stays empty.
            this.InitializeComponent();
        }
    }
}
