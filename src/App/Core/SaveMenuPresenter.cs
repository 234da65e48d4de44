using Common.UI.Presenters;

namespace App.Core
{
    /// <summary>
    /// Presenter to handle the user's actions and UI for the game's menu.
    /// </summary>
    public class SaveMenuPresenter : PropertyChangedClass
    {
        private ObservableList<SaveSlotPresenter> _SaveCollection;
        private SaveSlotPresenter _NewSave;

        /// <summary>
        /// Initializes the <see cref="SaveMenuPresenter"/> instance.
        /// </summary>
        public SaveMenuPresenter()
        {
            // Created once; SaveCollection has no setter, so views track changes to this list
            // itself.
            _SaveCollection = new ObservableList<SaveSlotPresenter>();
            _NewSave = new SaveSlotPresenter();
        }

        /// <summary>
        /// Gets the save collection.
        /// </summary>
        /// <value>The save collection.</value>
        public ObservableList<SaveSlotPresenter> SaveCollection
        {
            get { return _SaveCollection; }
        }

        /// <summary>
        /// Gets or sets the new save.
        /// </summary>
        /// <value>The new save.</value>
        public SaveSlotPresenter NewSave
        {
            get { return _NewSave; }
            set
            {
                // Assigning the same value raises no notification.
                if (_NewSave != value)
                {
                    _NewSave = value;
                    // This string must match the property name, or bound views won't refresh.
                    OnPropertyChanged("NewSave");
                }
            }
        }
    }
}
