/*
 * Public enum of five shapes, from a plain line to a rounded rectangle.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public enum ShapeOption
    {
        Line,
        LShape,
        UShape,
        Rectangle,
        RoundedRectangle
    }
}
