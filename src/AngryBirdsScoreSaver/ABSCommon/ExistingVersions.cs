namespace AngryBirdsScoreSaver.ABSCommon
{
    /// <summary>
    /// The versions of the game that Birds' Score backs up.
    /// </summary>
    public enum ExistingVersions
    {
        /// <summary>
        /// Member names become backup folder names, so renaming one changes where that game's
        /// backups go.
        /// </summary>
        AngryBirds,
        AngryBirdsLite,
        AngryBirdsFree,
        AngryBirdsRio,
        AngryBirdsRioFree,
        AngryBirdsSeasons,
        AngryBirdsSeasonsFree,
        AngryBirdsSpace,
        AngryBirdsSpaceFree,
        AngryBirdsStarWars,
        BadPiggies
    }
}
