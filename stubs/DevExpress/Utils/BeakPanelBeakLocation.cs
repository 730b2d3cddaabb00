// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.Utils
{
    /// <summary>
    /// The side of a flyout panel its beak comes out of, towards the anchor: Bottom (and Default)
    /// puts the panel above the anchor, Left to its right and Right to its left.
    /// </summary>
    public enum BeakPanelBeakLocation
    {
        Default,
        Left,
        Right,
        Bottom
    }
}
