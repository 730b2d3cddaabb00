namespace VALNEVIK.Huxley.UI.Controls.External
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Stops clicks ouside the form from doing anything.
    /// </summary>
    public class StopClickOutsideOfForm : IMessageFilter, IDisposable
    {
        /// <summary>
        /// Editor.
        /// </summary>
        private ExtPopupContainerEdit _editor;

        /// <summary>
        /// Value indicating whether this is disposed.
        /// </summary>
        private bool _isdisposed;
        /// <summary>
        /// This holds the decision taken on button-down so that the matching up and double-click
        /// messages are treated the same way.
        /// </summary>
        private bool disable;

        /// <summary>
        /// Initialises a new instance of the <see cref="StopClickOutsideOfForm"/> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public StopClickOutsideOfForm(ExtPopupContainerEdit editor)
        {
            this._editor = editor;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        public void Dispose(bool disposing)
        {
            if (!this._isdisposed)
            {
                if (disposing)
                {
                    // Once the editor reference is cleared, PreFilterMessage lets every message
                    // through.
                    this._editor = null;
                }

                this._isdisposed = true;
            }
        }

        /// <summary>
        /// Prefilters the message.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <returns>whether the click should happen or not.</returns>
        public bool PreFilterMessage(ref Message m)
        {
            if (this._editor == null)
            {
                // Returning false lets the message reach its target.
                return false;
            }

            // Clicks are examined only after a popup has been shown and closed again.
            if (this._editor.HasPoppedUp && !this._editor.IsPopupOpen)
            {
                if (m.Msg == NativeMethods.WM_LBUTTONDOWN)
                {
                    // The decision is taken once per press, at button-down, from the editor's 10
                    // ms post-close window.
                    this.disable = this._editor.IsClickDisabled;
                }

                // This range covers the left-button down, up and double-click messages. Returning
                // true swallows a message.
                if (m.Msg >= NativeMethods.WM_LBUTTONDOWN && m.Msg <= NativeMethods.WM_LBUTTONDBLCLK)
                {
                    if (m.Msg == NativeMethods.WM_LBUTTONUP)
                    {
                        // The filter removes itself on the first button-up, so it lasts for one
                        // click after closing. Setting Filter to null disposes this instance.
                        Application.RemoveMessageFilter(this._editor.Filter);
                        this._editor.Filter = null;
                        return this.disable;
                    }

                    return this.disable;
                }
            }

            return false;
        }
    }
}
