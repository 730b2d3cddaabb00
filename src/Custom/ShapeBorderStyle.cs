/*
 * Public enum of three border styles: solid, dashed and dotted.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public enum ShapeBorderStyle
    {
        Solid,
        Dash,
        Dot,
    }
}
