/*
 * Code-behind for a loading indicator that plays its MainAnimation storyboard while visible and
 * stops it when hidden.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AngryBirdsScoreSaver.ABSControls.SubControls
{
    /// <summary>
    /// Interaction logic for Progress.xaml
    /// </summary>
    public partial class Progress : UserControl
    {
        public Progress()
        {
            InitializeComponent();
        }

        private void Loader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any NewValue other than a boxed true, including null, takes the stop branch.
            if (e.NewValue as bool? is true)
            {
                ((Storyboard)Resources["MainAnimation"]).Begin(this, HandoffBehavior.SnapshotAndReplace, true);
            }
            else
            {
                ((Storyboard)Resources["MainAnimation"]).Stop(this);
                ((Storyboard)Resources["MainAnimation"]).Remove(this);
            }
        }

        private void Loader_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
