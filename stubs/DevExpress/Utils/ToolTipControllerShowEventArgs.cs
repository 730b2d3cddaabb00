// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.Utils
{
    /// <summary>A hint to show: its text and icon.</summary>
    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public ToolTipIconType IconType { get; set; }
    }
}
