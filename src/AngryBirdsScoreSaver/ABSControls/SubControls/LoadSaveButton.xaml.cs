/*
 * A Button subclass whose content and look are loaded from its markup by InitializeComponent.
 */
using System.Windows.Controls;

namespace AngryBirdsScoreSaver.ABSControls.SubControls {
  public partial class LoadSaveButton : Button {
    public LoadSaveButton() : base() {
      InitializeComponent();
    }
  }
}
