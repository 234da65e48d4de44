/*
 * Drives the save and load buttons: when the current device has exactly one game, the save list
 * for that game is built and game selection is skipped; otherwise the device moves to a
 * game-selection state.
 */
using System.Windows;
using System.Windows.Controls;
using AngryBirdsScoreSaver.ABSControls.SubControls;
using App.Core;
using Common.UI;
using Common.WinInterop;
using AngryBirdsScoreSaver.Presenters;

namespace AngryBirdsScoreSaver.ABSControls.MainControls
{
	/// <summary>
	/// Interaction logic for LoadSavePanel.xaml
	/// </summary>
	public partial class LoadSavePanel : UserControl
	{
		public LoadSavePanel()
		{
			this.InitializeComponent();
		}

		private void saveBtn_Click(object sender, RoutedEventArgs e)
		{
			// Without a current device presenter, the click does nothing.
			if(PresenterHelper.Current.CurrentDevicePresenter!=null)
			{
				if (PresenterHelper.Current.CurrentDevicePresenter.AngryBirdsGames.GameCollection.Count == 1)
				{
					// Saves are loaded before the state changes, so the next menu already has the
					// save presenter and the current game set.
					LoadSaves(PresenterHelper.Current.CurrentDevicePresenter.AngryBirdsGames.GameCollection[0]);
					PresenterHelper.Current.CurrentDevicePresenter.State = States.SaveMenuEnterName;					
				}
				else
				{
					PresenterHelper.Current.CurrentDevicePresenter.State = States.SaveMenuSelectGame;
				}
			}
		}

		private void loadBtn_Click(object sender, RoutedEventArgs e)
		{
			if (PresenterHelper.Current.CurrentDevicePresenter != null)
			{
				if (PresenterHelper.Current.CurrentDevicePresenter.AngryBirdsGames.GameCollection.Count == 1)
				{
					LoadSaves(PresenterHelper.Current.CurrentDevicePresenter.AngryBirdsGames.GameCollection[0]);
					PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadMenuSelectSave;					
				}
				else
				{
					PresenterHelper.Current.CurrentDevicePresenter.State = States.LoadMenuSelectGame;
				}
			}
		}

		/// <summary>
		/// Builds a new save menu from the saves whose version matches the game's, then makes the
		/// menu and the game current; needs a current device presenter.
		/// </summary>
		public static void LoadSaves(AngryBirdGame game)
		{
			var saves = SaveFileLocator.FetchSaves();
			var SavePres = new SaveMenuPresenter();
			// Only saves from the matching version reach the menu.
			saves = saves.FindAll((x) => { return x.Version == game.AssociatedGame.Version; });
			foreach (var item in saves)
			{
				SavePres.SaveCollection.Add(new SaveSlotPresenter
				{
					Date = item.SaveDate,
					DeviceName = item.DeviceName,
					SaveName = item.SaveName,
					AssociatedSaveData = item
				});
			}

			PresenterHelper.Current.CurrentSavePresenter = SavePres;
			PresenterHelper.Current.CurrentDevicePresenter.CurrentGame = game;
		}
	}
}
