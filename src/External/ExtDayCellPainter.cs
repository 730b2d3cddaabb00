/*
 * Draws a day cell as a rounded background filled with a state colour, then the day number, using
 * the owning ExtPopupCalendarControl's CellBorder and appearance. Cells of any other calendar, and
 * cells whose CellBorder equals Border.Empty, fall back to the skin painter. The background
 * painter is shared by every cell, so its Border is assigned again on each draw.
 */
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Calendar;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    internal class ExtDayCellPainter : SkinCalendarCellPainter
    {
        private CachedRoundedBackgroundPainter _painter;

        public ExtDayCellPainter(CachedRoundedBackgroundPainter painter)
        {
            _painter = painter;
        }

        public override void DrawObject(ObjectInfoArgs e)
        {
            var cellArgs = e as CalendarCellObjectInfoArgs;
            var calendar = cellArgs?.Calendar as ExtPopupCalendarControl;

            if (cellArgs == null || calendar == null || calendar.CellBorder == Border.Empty)
            {
                base.DrawObject(e);
                return;
            }

            var appearance = calendar.CalendarAppearance;

            var foreColor = appearance.DayCell.ForeColor;
            var backColor = appearance.DayCell.BackColor;

            if (cellArgs.ViewInfo.Today)
            {
                foreColor = appearance.DayCellToday.ForeColor;
                backColor = appearance.DayCellToday.BackColor;
            }

            // Later checks override earlier ones: Highlighted beats Today, and Selected, then
            // Pressed, then Inactive beat both, so a selected cell that is also today uses the
            // DayCellSelected colours.
            if (cellArgs.ViewInfo.IsHighlighted)
            {
                foreColor = appearance.DayCellHighlighted.ForeColor;
                backColor = appearance.DayCellHighlighted.BackColor;
            }

            if (cellArgs.ViewInfo.Selected)
            {
                foreColor = appearance.DayCellSelected.ForeColor;
                backColor = appearance.DayCellSelected.BackColor;
            }
            else if (cellArgs.ViewInfo.IsPressed)
            {
                foreColor = appearance.DayCellPressed.ForeColor;
                backColor = appearance.DayCellPressed.BackColor;
            }
            else if (!cellArgs.ViewInfo.IsActive)
            {
                foreColor = appearance.DayCellInactive.ForeColor;
                backColor = appearance.DayCellInactive.BackColor;
            }

            var backgroundBounds = e.Bounds;
            // The background is inset 2 pixels on each side, so a 30x24 cell gets a 26x20 rounded
            // area.
            backgroundBounds.Inflate(-2, -2);

            _painter.Border = calendar.CellBorder;
            _painter.Paint(e.Cache.Graphics, backgroundBounds, backColor);

            var textBounds = e.Bounds;
            // The text keeps the full cell size but moves 1 pixel right, and it always uses the
            // DayCell font whatever the cell's state.
            textBounds.X += 1;

            TextRenderer.DrawText(e.Cache.Graphics, cellArgs.ViewInfo.Date.Day.ToString(), appearance.DayCell.Font, textBounds, foreColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
