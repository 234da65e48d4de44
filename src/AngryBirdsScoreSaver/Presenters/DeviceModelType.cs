/*
 * Lists device models as integer values, with None as zero, the default for an unset field.
 */
namespace AngryBirdsScoreSaver.Presenters
{
    public enum DeviceModelType
    {
        None = 0,
        iPad = 1,
        iPad2Black = 2,
        iPad2White = 3,
        /// <summary>
        /// Implicitly 4, following iPad2White; later members count up to iPod4White = 13, so
        /// inserting a member shifts later values.
        /// </summary>
        iPhone1,
        iPhone3G,
        iPhone3GS,
        iPhone4Black,
        iPhone4White,
        iPod1,
        iPod2,
        iPod3,
        iPod4Black,
        iPod4White
    }
}
