using App.Core;

namespace AngryBirdsScoreSaver.Presenters
{
    /// <summary>
    /// Holds the presenters that the screens share.
    /// </summary>
    public class PresenterHelper
    {
        /// <summary>
        /// Created once when the type is first used; both presenters stay null until FindDevice and
        /// LoadSaves set them.
        /// </summary>
        private static readonly PresenterHelper _Current = new PresenterHelper();

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        public static PresenterHelper Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// Gets or sets the presenter of the connected device.
        /// </summary>
        public DevicePresenter CurrentDevicePresenter { get; set; }

        /// <summary>
        /// Gets or sets the presenter of the current game's saves.
        /// </summary>
        public SaveMenuPresenter CurrentSavePresenter { get; set; }
    }
}
