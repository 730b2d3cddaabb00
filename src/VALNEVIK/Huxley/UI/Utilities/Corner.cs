using System;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The corners of a rectangle that are rounded.
    /// </summary>
    [Flags]
    public enum Corner
    {
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8
    }
}
