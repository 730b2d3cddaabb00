using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Runs work on the thread that owns a control.
    /// </summary>
    public static class CrossThreadHelper
    {
        /// <summary>
        /// Runs the action at once on the control's thread: directly when called on that thread
        /// (or before the control has a window), otherwise through Invoke, waiting for it.
        /// </summary>
        public static void InvokeSafe(Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
