// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The footer of a popup calendar: its Today button and, when offered, its Clear button.</summary>
    public class CalendarFooterViewInfo
    {
        public bool Visible { get; internal set; }

        public Rectangle Bounds { get; internal set; }

        public Rectangle TodayButtonBounds { get; internal set; }

        public Rectangle ClearButtonBounds { get; internal set; }

        public bool ShowClearButton { get; internal set; }
    }
}
