/*
 * Extends IControlState with a read-only DisplayState and a settable change handler.
 */
using System;

namespace VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States
{
    public interface IInputControlState : IControlState 
    {
        FieldDisplayState DisplayState { get; }
        EventHandler DisplayStateChanged { get; set; }
    }
}
