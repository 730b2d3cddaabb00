// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>What a day-cell painter draws: one cell of a calendar.</summary>
    public class CalendarCellObjectInfoArgs : ObjectInfoArgs
    {
        public CalendarCellObjectInfoArgs(GraphicsCache cache, CalendarCellViewInfo viewInfo, CalendarControlBase calendar)
            : base(cache, viewInfo.Bounds, viewInfo.IsDisabled ? ObjectState.Disabled : viewInfo.IsPressed ? ObjectState.Pressed
                : viewInfo.IsHighlighted ? ObjectState.Hot : viewInfo.Selected ? ObjectState.Selected : ObjectState.Normal)
        {
            ViewInfo = viewInfo;
            Calendar = calendar;
        }

        public CalendarCellViewInfo ViewInfo { get; }

        public CalendarControlBase Calendar { get; }
    }
}
