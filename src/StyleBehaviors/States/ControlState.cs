/*
 * Public enum of six visual states, from Default to ReadOnly.
 */
namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States
{
    public enum ControlState
    {
        Default,
        Hover,
        Pressed,
        Focus,
        Disabled,
        ReadOnly
    }
}
