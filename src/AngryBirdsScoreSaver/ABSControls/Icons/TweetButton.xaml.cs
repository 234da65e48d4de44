/*
 * Code-behind for a Button subclass whose content and look come from its XAML markup, loaded when
 * the constructor calls InitializeComponent.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// Interaction logic for TweetButton.xaml
    /// </summary>
    public partial class TweetButton : Button
    {
        public TweetButton()
        {
            InitializeComponent();
        }
    }
}
