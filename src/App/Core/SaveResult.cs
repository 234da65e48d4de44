namespace App.Core
{
    /// <summary>
    /// The outcome of a backup.
    /// </summary>
    public class SaveResult
    {
        /// <summary>
        /// Gets or sets whether the backup was made.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets what went wrong, or null.
        /// </summary>
        public SaveErrorInfo Error { get; set; }
    }

    /// <summary>
    /// What went wrong with a backup, for the screen.
    /// </summary>
    public class SaveErrorInfo
    {
        /// <summary>
        /// Initializes the <see cref="SaveErrorInfo"/> instance.
        /// </summary>
        /// <param name="message">What went wrong.</param>
        public SaveErrorInfo(string message)
        {
            // Message is set only here, so it can't change after construction.
            Message = message;
        }

        /// <summary>
        /// Gets what went wrong.
        /// </summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// Which of a game's files a chosen file is written back as.
    /// </summary>
    public enum SaveOptions
    {
        HighscoreData,
        SettingsData
    }

    /// <summary>
    /// What a save slot is doing.
    /// </summary>
    public enum SaveState
    {
        /// <summary>
        /// As the first member this is the default, so a new slot is Idle until a command changes
        /// its state.
        /// </summary>
        Idle,
        Saving,
        Loading,
        Fail
    }
}
