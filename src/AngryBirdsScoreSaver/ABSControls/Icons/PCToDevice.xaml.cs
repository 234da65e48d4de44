/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content in the
 * constructor.
 */
using System.Windows.Controls;
using AngryBirdsScoreSaver.Presenters;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for PCToDevice.xaml
    /// </summary>
    public partial class PCToDevice : UserControl
    {
        public PCToDevice()
        {
            InitializeComponent();
        }
    }
}
