/*
 * Code-behind for a Button subclass whose content comes from its XAML markup.
 */
using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.SubControls {
  public partial class BrowseButton : Button {
    public BrowseButton() : base() {
      InitializeComponent();
    }
  }
}
