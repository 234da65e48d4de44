/*
 * Code-behind for an icon control that only loads its markup.
 */
using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    public partial class OkIcon : UserControl
    {
        public OkIcon()
        {
            InitializeComponent();
        }
    }
}
