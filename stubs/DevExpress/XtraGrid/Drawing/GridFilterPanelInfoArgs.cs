// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>
    /// What describes the filter panel: the filter's text, and the button that opens the filter
    /// editor (its caption CustomizeText, its look in each state).
    /// </summary>
    public class GridFilterPanelInfoArgs : ObjectInfoArgs
    {
        public string DisplayText { get; set; } = string.Empty;

        public string CustomizeText { get; set; } = string.Empty;

        public GridFilterPanelButtonInfoArgs CustomizeButtonInfo { get; } = new GridFilterPanelButtonInfoArgs();

        /// <summary>The area of the button that clears the filter.</summary>
        internal Rectangle CloseButtonBounds { get; set; }
    }
}
