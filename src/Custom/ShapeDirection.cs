/*
 * Public enum of eight compass-style directions, plus None.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public enum ShapeDirection
    {
        None,
        Up,
        UpRight,
        UpLeft,
        Down,
        DownRight,
        DownLeft,
        Left,
        Right
    }
}
