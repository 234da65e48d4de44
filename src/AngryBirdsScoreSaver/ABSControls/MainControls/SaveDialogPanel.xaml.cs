/*
 * Code-behind for a save dialog whose button saves only when the name text box passes validation.
 */
using System.Windows;
using System.Windows.Controls;
using App.Core;

namespace AngryBirdsScoreSaver.ABSControls.MainControls
{
    /// <summary>
    /// Interaction logic for SaveDialogPanel.xaml
    /// </summary>
    public partial class SaveDialogPanel : UserControl
    {
        public SaveDialogPanel()
        {
            InitializeComponent();      
        }

        private void ButtonWithImage_Click(object sender, RoutedEventArgs e)
        {
            // Push RealText to its source first, so binding validation runs on the current text
            // before the error check below.
            saveNameTxt.GetBindingExpression(Common.UI.Controls.WatermarkTextBox.RealTextProperty).UpdateSource();

            if (!Validation.GetHasError(saveNameTxt))
            {
                (DataContext as SaveSlotPresenter).SaveCommand.Execute(null);
            }
        }
    }
}
