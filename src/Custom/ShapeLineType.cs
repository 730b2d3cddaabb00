/*
 * Public enum of three line types: Standard and two colour-range variants.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public enum ShapeLineType
    {
        Standard,
        WhiteToMiddleColour,
        MiddleToDarkColour
    }
}
