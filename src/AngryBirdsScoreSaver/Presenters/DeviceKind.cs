namespace AngryBirdsScoreSaver.Presenters
{
    /// <summary>
    /// The kinds of device that Birds' Score tells apart, each with its own icon.
    /// </summary>
    public enum DeviceKind
    {
        /// <summary>
        /// First member, so an unset DeviceKind is Unknown (value 0).
        /// </summary>
        Unknown,
        IPad,
        IPad2,
        IPad2Black,
        IPad3,
        IPad3Black,
        IPad4,
        IPad4Black,
        IPadAir,
        IPadMini,
        IPhone,
        IPhone3G,
        IPhone3GS,
        IPhone4White,
        IPhone4Black,
        IPhone4SWhite,
        IPhone4SBlack,
        IPod,
        IPod1,
        IPod2,
        IPod3,
        Watch,
        Watch1Small,
        Watch1Large,
        Watch2Small,
        Watch2Large,
        Watch2LargeCellular,
        Watch3Small,
        Watch3Large,
        Watch4Small
    }
}
