/*
 * Public enum choosing vertical or horizontal series direction.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public enum SeriesDirection
    {
        Vertical,
        Horizontal
    }
}
