/*
 * Contract for an object with a readable and writable current ControlState.
 */
namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States
{
    public interface IControlState
    {
        ControlState CurrentState { get; set; }
    }
}
