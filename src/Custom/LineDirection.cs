/*
 * Public enum choosing between a vertical and a horizontal line.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public enum LineDirection
    {
        Vertical,
        Horizontal
    }
}
