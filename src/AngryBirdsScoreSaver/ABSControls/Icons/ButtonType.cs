namespace AngryBirdsScoreSaver.ABSControls.Icons
{
    /// <summary>
    /// The icon a <see cref="VectorButton"/> shows.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// The only member, and so also the default value of a ButtonType.
        /// </summary>
        None
    }
}
