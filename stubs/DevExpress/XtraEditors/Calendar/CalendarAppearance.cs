// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Calendar
{
    /// <summary>
    /// The looks of a calendar's day cells: the plain cell and its states (today, under the
    /// mouse, selected, pressed, of another month). A state's look is laid over the plain one.
    /// </summary>
    public class CalendarAppearance
    {
        public CalendarAppearance()
        {
            DayCell.ForeColor = SystemColors.WindowText;
            DayCell.BackColor = SystemColors.Window;
            DayCellToday.ForeColor = SystemColors.Highlight;
            DayCellToday.BackColor = SystemColors.ControlLight;
            DayCellHighlighted.BackColor = SystemColors.GradientInactiveCaption;
            DayCellSelected.ForeColor = SystemColors.HighlightText;
            DayCellSelected.BackColor = SystemColors.Highlight;
            DayCellPressed.ForeColor = SystemColors.HighlightText;
            DayCellPressed.BackColor = SystemColors.HotTrack;
            DayCellInactive.ForeColor = SystemColors.GrayText;
            DayCellInactive.BackColor = SystemColors.Window;
        }

        public AppearanceObject DayCell { get; } = new AppearanceObject();

        public AppearanceObject DayCellToday { get; } = new AppearanceObject();

        public AppearanceObject DayCellHighlighted { get; } = new AppearanceObject();

        public AppearanceObject DayCellSelected { get; } = new AppearanceObject();

        public AppearanceObject DayCellPressed { get; } = new AppearanceObject();

        public AppearanceObject DayCellInactive { get; } = new AppearanceObject();

        /// <summary>The look of a cell in its states: the plain look with each state's laid over it.</summary>
        internal AppearanceObject GetCellAppearance(CalendarCellViewInfo cell)
        {
            var result = (AppearanceObject)DayCell.Clone();
            if (cell.Today) Overlay(result, DayCellToday);
            if (!cell.IsActive || cell.IsDisabled) Overlay(result, DayCellInactive);
            if (cell.IsHighlighted) Overlay(result, DayCellHighlighted);
            if (cell.Selected) Overlay(result, DayCellSelected);
            if (cell.IsPressed) Overlay(result, DayCellPressed);
            return result;
        }

        private static void Overlay(AppearanceObject target, AppearanceObject state)
        {
            if (state.Options.UseForeColor) target.ForeColor = state.ForeColor;
            if (state.Options.UseBackColor) target.BackColor = state.BackColor;
            if (state.Options.UseFont) target.Font = state.Font;
        }
    }
}
