using AngryBirdsScoreSaver.ABSCommon;

namespace App.Core
{
    /// <summary>
    /// A game on the device, as the list of games shows it.
    /// </summary>
    public class AngryBirdGame
    {
        private DeviceAppData _AssociatedGame;

        /// <summary>
        /// Initializes the <see cref="AngryBirdGame"/> instance.
        /// </summary>
        /// <param name="associatedGame">The game's data on the device.</param>
        public AngryBirdGame(DeviceAppData associatedGame)
        {
            // Version reads through this, so associatedGame must not be null.
            _AssociatedGame = associatedGame;
        }

        /// <summary>
        /// Gets the game's data on the device.
        /// </summary>
        public DeviceAppData AssociatedGame
        {
            get { return _AssociatedGame; }
        }

        /// <summary>
        /// Gets the game's version.
        /// </summary>
        public ExistingVersions Version
        {
            // Read through each time, so it always matches the associated data's Version.
            get { return _AssociatedGame.Version; }
        }
    }
}
