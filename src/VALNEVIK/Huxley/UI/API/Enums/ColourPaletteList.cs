namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The named colours of the palette.
    /// </summary>
    public enum ColourPaletteList
    {
        /// <summary>
        /// None comes first, so it is zero and the default. Each colour's number follows its
        /// position.
        /// </summary>
        None,
        LightBlue,
        LightYellow,
        MidPink,
        MidLightGreen,
        LightentLightGray,
        DarkentLightGray,
        MidBlue,
        BorderBlue,
        MidYellow,
        LightPink,
        LightLightPink,
        LightGreen,
        MidLightGreen2,
        Orange
    }
}
