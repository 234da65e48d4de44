namespace AngryBirdsScoreSaver.Presenters
{
    /// <summary>
    /// The screens of the device's page.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// Value 0, the default of a States variable.
        /// </summary>
        LoadSaveMenu,
        SaveMenuSelectGame,
        SaveMenuEnterName,
        SaveMenuComplete,
        LoadMenuSelectGame,
        LoadMenuSelectSave,
        LoadMenuComplete
    }
}
